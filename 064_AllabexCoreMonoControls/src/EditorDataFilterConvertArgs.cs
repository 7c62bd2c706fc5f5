/*
 * Carries one value conversion between an embeddable editor and its owner: direction, value and
 * destination type are fixed at construction, while a handler reports back through Handled and
 * IsValid.
 */
using System;

namespace Allabex.Core.MonoControls {
	public class EditorDataFilterConvertArgs {
		MonoConversionDirection direction;
		bool handled;
		object valueMbr;
		Type destinationType;
		bool isValid;
		MonoEmbeddableEditorBase editor;
		MonoEmbeddableEditorOwnerBase owner;
		object ownerContext;
		public MonoConversionDirection Direction { get { return direction; } }
		public bool Handled { get { return handled; } set { handled = value; } }
		public object Value { get { return valueMbr; } }
		public Type DestinationType { get { return destinationType; } }
		public bool IsValid { get { return isValid; } set { isValid = value; } }
		public MonoEmbeddableEditorBase Editor { get { return editor; } }
		/// <summary>
		/// Resolved on every read by asking the owner to map the stored context; nothing is cached.
		/// </summary>
		public object Context { get { return owner.GetExternalContext(ownerContext); } }
		/// <summary>
		/// Starts unhandled and valid; a null owner throws here, so Context never calls through a
		/// null owner.
		/// </summary>
		internal EditorDataFilterConvertArgs(MonoConversionDirection direction, object valueMbr, Type destinationType, MonoEmbeddableEditorBase editor, MonoEmbeddableEditorOwnerBase owner, object ownerContext) {
			this.direction = direction;
			this.handled = false;
			this.valueMbr = valueMbr;
			this.destinationType = destinationType;
			this.isValid = true;
			this.editor = editor;
			if(owner == null) throw new Exception("Internal error: owner arg should never be null.");
			this.owner = owner;
			this.ownerContext = ownerContext;
		}
	}
}
