namespace Allabex.Core.MonoControls {
    public partial struct MonoAppearanceData
        {
            /// <summary>
            /// Copies into target each requested property that source has set, and takes it out
            /// of requestedProps, so properties merged earlier win over those merged later.
            /// </summary>
            public static void Merge(ref MonoAppearanceData target, ref MonoAppearanceData source, ref MonoAppearancePropFlags requestedProps)
            {
                MonoAppearancePropFlags sourceSet = source.nonDefaultSettings;
                if (source.HasFontData)
                    sourceSet |= source.FontData.NonDefaultSettings;

                MonoAppearancePropFlags toMerge = requestedProps & sourceSet;
                if (toMerge == 0)
                    return;

                for (int bit = 0; bit < 64; bit++)
                {
                    MonoAppearancePropFlags flag = (MonoAppearancePropFlags)(1L << bit);
                    if ((toMerge & flag) == 0)
                        continue;

                    MergeSinglePropHelper(flag, ref target, ref source);
                    requestedProps &= ~flag;
                }
            }
        }
}
