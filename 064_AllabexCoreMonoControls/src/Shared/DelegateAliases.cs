// Other names the sub-object classes use for the delegate of SubObjectPropChanged.
global using PropChangeEventHandler = Allabex.Core.MonoControls.Shared.SubObjectPropChangeEventHandler;
global using MonoPropChangeEventHandler = Allabex.Core.MonoControls.Shared.SubObjectPropChangeEventHandler;
