/// <summary>
/// An empty class with a porting note and no state or behavior.
/// </summary>
[PortingNote("Not porting to Java.")]
internal sealed class JavaPortNotice {
	public JavaPortNotice() {
	}
}
