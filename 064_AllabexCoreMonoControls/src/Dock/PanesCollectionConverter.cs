/*
 * Lets a property grid expand a pane collection into one read-only entry per pane, named by type
 * and index.
 */
using System;
using System.ComponentModel;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.Dock
{
	public class PanesCollectionConverter : TypeConverter
	{
		public PanesCollectionConverter()
		{
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes) 
		{
			PropertyDescriptorCollection pdc = null;

			SubObjectsCollectionBase collection = value as SubObjectsCollectionBase;
			// A null, non-pane or empty collection yields a null descriptor collection rather than
			// an empty one.
			if( collection != null && collection.Count > 0 )
			{
				PropertyDescriptor[] pda = new PropertyDescriptor[collection.Count];
				for( int i=0; i<collection.Count; i++ )
				{
					MonoDockablePaneBase pane = collection.GetItem(i) as MonoDockablePaneBase;
					if( pane == null )
					{
						continue;
					}

					// For example, an area pane at index 2 is listed as "MonoDockAreaPane[2]".
					string name = pane.GetType().Name + string.Format("[{0}]", i);
					pda[i] = new DockablePanePropertyDescriptor(pane, name);
				}

				pdc = new PropertyDescriptorCollection(pda);
			}

			return pdc;
		}
	}

	public class DockablePanePropertyDescriptor : PropertyDescriptor
	{
		private MonoDockablePaneBase pane;
		private string name;
		private Type objType;

		public DockablePanePropertyDescriptor(MonoDockablePaneBase pane,
			string name) : base(name, null)
		{
			this.pane = pane;
			this.name = name;
			this.objType = pane.GetType();
		}

		#region PropertyDescriptor Overrides
		public override string Category
		{
			get { return this.objType.Name; }
		}

		public override Type ComponentType
		{
			get { return this.objType; }
		}

		public override bool IsReadOnly
		{
			get
			{
				return true;
			}
		}

		public override Type PropertyType
		{
			get
			{
				return this.objType;
			}
		 }

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}

		public override bool CanResetValue(object component)
		{
			return true;
		}

		/// <summary>
		/// Returns the captured pane whatever component is passed in.
		/// </summary>
		public override object GetValue(object component)
		{
			return this.pane;
		}

		public override void ResetValue(object component)
		{
			// Reset is forwarded to the pane, while SetValue ignores writes, matching IsReadOnly.
			this.pane.Reset();
		}

		public override void SetValue(object component, object value)
		{

		}
		#endregion PropertyDescriptor Overrides
	}
}
