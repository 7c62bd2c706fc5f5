internal sealed partial class OptionSet { 
	/// <summary>
	/// Shared root of the fallback chain, filled once by the static constructor below.
	/// </summary>
	private static OptionSet defaults; 
	internal OptionSet() : this(defaults) { 
	} 
	private PropertyStore store = new PropertyStore(); 
	internal OptionSet(OptionSet parent) { 
		// A null parent falls back to defaults. While the static constructor is building defaults
		// itself, defaults is still null, so that instance's view holds a null owner and its Store
		// is null, which ends the chain.
		store.SetLink(new OptionSet.SettingsView(parent != null ? parent : defaults)); 
	} 
	/// <summary>
	/// Seeds the root with a value for each listed key: mostly false or null, with "," as the
	/// separator and 0 as the index.
	/// </summary>
	static OptionSet() { 
		defaults = new OptionSet(); 
		defaults.SetValue(DataLabelKey.IsDeleted, false); 
		defaults.SetValue(DataLabelKey.Position, DataLabelPosition.Default); 
		defaults.SetValue(DataLabelKey.Index, 0); 
		defaults.SetValue(DataLabelKey.NumberFormat, null); 
		defaults.SetValue(DataLabelKey.TextProperties, null); 
		defaults.SetValue(DataLabelKey.Separator, ","); 
		defaults.SetValue(DataLabelKey.ShowLegendKey, false); 
		defaults.SetValue(DataLabelKey.ShowValue, false); 
		defaults.SetValue(DataLabelKey.ShowCategoryName, false); 
		defaults.SetValue(DataLabelKey.ShowSeriesName, false); 
		defaults.SetValue(DataLabelKey.ShowPercent, false); 
		defaults.SetValue(DataLabelKey.ShowBubbleSize, false); 
		defaults.SetValue(DataLabelKey.ShowLeaderLines, false); 
		defaults.SetValue(DataLabelKey.ShowDataLabelsRange, false); 
		defaults.SetValue(DataLabelKey.ShapeProperties, null); 
		defaults.SetValue(DataLabelKey.Layout, null); 
		defaults.SetValue(DataLabelKey.Text, null); 
		defaults.SetValue(DataLabelKey.Extensions, null); 
		defaults.SetValue(DataLabelKey.Format, null); 
	} 
	internal OptionSet Clone() { 
		// MemberwiseClone alone would share the store, so the store is replaced with a copy to
		// keep writes on the clone from reaching the original.
		OptionSet e = (OptionSet)this.MemberwiseClone(); 
		e.store = (PropertyStore)this.store.Clone(); 
		return e; 
	} 
	internal int GetCount() { 
		return this.store.GetCount(); 
	} 
	internal object GetValue(DataLabelKey key) { 
		// The key is passed to the store as its int value.
		return this.store.GetValue((int) key); 
	} 
	internal object GetRawValue(DataLabelKey key) { 
		return this.store.GetRawValue((int) key); 
	} 
	/// <summary>
	/// Link from a store to the OptionSet it falls back to.
	/// </summary>
	private sealed class SettingsView : IPropertyLink { 
		private OptionSet owner; 
		internal SettingsView(OptionSet owner) { 
			this.owner = owner; 
		} 
		public IPropertyStore Store { 
			get { 
				if (owner == null) { 
					return null; 
				} 
				return this.owner.store; 
			} 
		} 
		public IPropertyLink Copy() { 
			OptionSet.SettingsView e = (OptionSet.SettingsView)this.MemberwiseClone(); 
			if (owner != null) { 
				// Clones the owner so the copied link refers to its own parent copy rather than
				// the shared one.
				e.owner = this.owner.Clone(); 
			} 
			return e; 
		} 
	} 
} 
