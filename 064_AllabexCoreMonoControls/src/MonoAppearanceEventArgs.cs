/*
 * Event data carrying one MonoAppearance. Unlike InitializeDataItemEventArgs, its Appearance can
 * be replaced by a handler after construction.
 */
using System;
using System.ComponentModel.Design;
using System.Runtime.Serialization.Formatters;
using System.Security.Permissions;
using System.Xml.Serialization;

namespace Allabex.Core.MonoControls
{
	public class MonoAppearanceEventArgs:EventArgs
	{
		private MonoAppearance appearance;
		public MonoAppearance Appearance
		{
			get => appearance;
			set => appearance = value;
		}

		public MonoAppearanceEventArgs(MonoAppearance monoAppearance) => Appearance = monoAppearance;

	}

}
