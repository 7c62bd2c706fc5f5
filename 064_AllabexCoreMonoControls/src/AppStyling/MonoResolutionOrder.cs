namespace Allabex.Core.MonoControls.AppStyling
{
    /// <summary>
    /// Defines how the application styles are combined during drawing.
    /// </summary>
    /// <summary>
    /// This structure indicates what properties should be combined during drawing and styling.
    /// </summary>
    public struct ResolutionOrderInfo
    {
        /// <summary>
        /// A static member defines the most commonly used values of the resolution.
        /// </summary>
        internal static readonly ResolutionOrderInfo ControlOnly = new ResolutionOrderInfo(MonoResolutionOrder.ControlOnly);

        /// <summary>
        /// A settings to indicate whether the style before the standard control values should be applied
        /// </summary>
        private bool useStyleBefore;
        /// <summary>
        /// A settings to indicate whether the style after the standard control values should be applied
        /// </summary>
        private bool useStyleAfter;
        /// <summary>
        /// A settings to indicate whether the standard control values should be applied
        /// </summary>
        private bool useControlInfo;

        /// <summary>
        /// Reads or writes use of styles to the priori from the standard control values.
        /// </summary>
        public bool UseStyleBefore
        {
            get { return useStyleBefore; }
            set { useStyleBefore = value; }
        }
        /// <summary>
        /// Reads or writes use of styles to the posterior from the standard control values.
        /// </summary>
        public bool UseStyleAfter
        {
            get { return useStyleAfter; }
            set { useStyleAfter = value; }
        }
        /// <summary>
        /// Reads or writes use of styles to the standard control values.
        /// </summary>
        public bool UseControlInfo
        {
            get { return useControlInfo; }
            set { useControlInfo = value; }
        }
        /// <summary>
        /// Initializes a new instance of the ResolutionOrderInfo structure using an order.
        /// </summary>
        /// <param name="order">Is a value of MonoResolutionOrder, that defines what kind of styles should be applied</param>
        public ResolutionOrderInfo(MonoResolutionOrder order)
        {
            // Flag mapping: ApplicationOnly sets style-before only. ControlThenApplication sets
            // control and style-after. ControlOnly sets control only. None clears all.
            // ApplicationThenControl, and any undefined value, sets style-before and control.
            switch (order)
            {
                case MonoResolutionOrder.ApplicationOnly:
                    {
                        useStyleBefore = true;
                        useStyleAfter = useControlInfo = false;
                        break;
                    }
                case MonoResolutionOrder.ControlThenApplication:
                    {
                        useControlInfo = useStyleAfter = true;
                        useStyleBefore = false;
                        break;
                    }
                case MonoResolutionOrder.ControlOnly:
                    {
                        useStyleAfter = useStyleBefore = false;
                        useControlInfo = true;
                        break;
                    }
                case MonoResolutionOrder.None:
                    {
                        useStyleAfter = useStyleBefore = useControlInfo = false;
                        break;
                    }
                // This branch also catches undefined enum values, so a bad cast behaves like
                // ApplicationThenControl.
                default:
                    {
                        useControlInfo = useStyleBefore = true;
                        useStyleAfter = false;
                        break;
                    }

            }
        }

    }
}
