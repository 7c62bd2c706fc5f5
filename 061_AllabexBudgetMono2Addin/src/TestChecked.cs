namespace Allabex.Budget.Mono2.Addin
{
  /// <summary>
  /// A plain holder of one boolean, exposed through the Checked property.
  /// </summary>
  public class TestChecked
  {
    private bool m_checked;

    public bool Checked
    {
      get { return m_checked; }
      set { m_checked = value; }
    }
  }
}
