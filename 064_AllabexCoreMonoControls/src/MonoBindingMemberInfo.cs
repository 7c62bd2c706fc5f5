namespace Allabex.Core.MonoControls
{
	/// <summary>
	/// A data member split into its navigation path and field: "Orders.Total" has the path
	/// "Orders" and the field "Total".
	/// </summary>
	public struct MonoBindingMemberInfo
	{
		private readonly string path;
		private readonly string field;

		public MonoBindingMemberInfo(string dataMember)
		{
			string member = dataMember ?? string.Empty;
			int dot = member.LastIndexOf('.');

			this.path = dot < 0 ? string.Empty : member.Substring(0, dot);
			this.field = dot < 0 ? member : member.Substring(dot + 1);
		}

		public string BindingPath { get { return this.path ?? string.Empty; } }
		public string BindingField { get { return this.field ?? string.Empty; } }

		public string BindingMember
		{
			get { return this.BindingPath.Length > 0 ? this.BindingPath + "." + this.BindingField : this.BindingField; }
		}
	}
}
