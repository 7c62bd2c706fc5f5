using System;
using System.Drawing;
using Allabex.Core.MonoControls.Shared;

namespace Allabex.Core.MonoControls.MonoWinTree
{
	/// <summary>
	/// Settings that apply to the nodes of a tree (or to the children of a node): node
	/// appearances, node style, expansion indicator and image size.
	/// </summary>
	[Serializable]
	public class Override : SubObjectBase
	{
		/// <summary>
		/// Ids of the properties of Override, passed with its change notices.
		/// </summary>
		public enum OverridePropertyIds
		{
			NodeAppearance,
			ExpandedNodeAppearance,
			NodeStyle,
			ShowExpansionIndicator,
			ImageSize,
		}

		private MonoTree tree;
		private MonoAppearance nodeAppearance;
		private MonoAppearance expandedNodeAppearance;
		private NodeStyle nodeStyle = NodeStyle.Default;
		private ShowExpansionIndicator showExpansionIndicator = ShowExpansionIndicator.Default;
		private Size imageSize = Size.Empty;

		public Override()
		{
		}

		internal Override(MonoTree tree)
		{
			this.tree = tree;
		}

		/// <summary>
		/// The tree the settings belong to, or null.
		/// </summary>
		public MonoTree Tree
		{
			get { return this.tree; }
		}

		/// <summary>
		/// The appearance of the nodes.
		/// </summary>
		public MonoAppearance NodeAppearance
		{
			get
			{
				if (this.nodeAppearance == null)
				{
					this.nodeAppearance = new MonoAppearance();
					this.nodeAppearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				return this.nodeAppearance;
			}
		}

		/// <summary>
		/// The appearance of the nodes while expanded.
		/// </summary>
		public MonoAppearance ExpandedNodeAppearance
		{
			get
			{
				if (this.expandedNodeAppearance == null)
				{
					this.expandedNodeAppearance = new MonoAppearance();
					this.expandedNodeAppearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				return this.expandedNodeAppearance;
			}
		}

		public bool HasNodeAppearance
		{
			get { return this.nodeAppearance != null; }
		}

		public bool HasExpandedNodeAppearance
		{
			get { return this.expandedNodeAppearance != null; }
		}

		public NodeStyle NodeStyle
		{
			get { return this.nodeStyle; }
			set
			{
				if (this.nodeStyle == value)
					return;

				this.nodeStyle = value;
				this.NotifyPropChange(OverridePropertyIds.NodeStyle);
			}
		}

		public ShowExpansionIndicator ShowExpansionIndicator
		{
			get { return this.showExpansionIndicator; }
			set
			{
				if (this.showExpansionIndicator == value)
					return;

				this.showExpansionIndicator = value;
				this.NotifyPropChange(OverridePropertyIds.ShowExpansionIndicator);
			}
		}

		/// <summary>
		/// The size node images are drawn at; Size.Empty keeps their own size.
		/// </summary>
		public Size ImageSize
		{
			get { return this.imageSize; }
			set
			{
				if (this.imageSize == value)
					return;

				this.imageSize = value;
				this.NotifyPropChange(OverridePropertyIds.ImageSize);
			}
		}

		internal void InitControl(MonoTree tree)
		{
			this.tree = tree;
		}

		protected override void OnSubObjectPropChanged(PropChangeInfo propChange)
		{
			if (this.nodeAppearance != null && propChange.Source == this.nodeAppearance)
				this.NotifyPropChange(OverridePropertyIds.NodeAppearance, propChange);
			else if (this.expandedNodeAppearance != null && propChange.Source == this.expandedNodeAppearance)
				this.NotifyPropChange(OverridePropertyIds.ExpandedNodeAppearance, propChange);
		}

		public override void Reset()
		{
			base.Reset();
			this.nodeAppearance = null;
			this.expandedNodeAppearance = null;
			this.NodeStyle = NodeStyle.Default;
			this.ShowExpansionIndicator = ShowExpansionIndicator.Default;
			this.ImageSize = Size.Empty;
		}

		protected override void OnDispose()
		{
			if (this.nodeAppearance != null)
				this.nodeAppearance.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
			if (this.expandedNodeAppearance != null)
				this.expandedNodeAppearance.SubObjectPropChanged -= this.SubObjectPropChangeHandler;

			base.OnDispose();
		}
	}
}
