/*
 * Extends the SMU section with one change. It overrides UseLargeImagesOnToolbar only to attach its
 * own editor attributes, placing it in the appearance category with a false default, while storage
 * stays in the base implementation.
 */
using Allabex.Core.Configuration;
using Allabex.Core.Configuration.Attributes;
using Allabex.Core.Utils.TypeConverters;
using System.ComponentModel;

namespace Allabex.SMEV.Common.Configuration
{
    public class SmevConfigurationSection : SmuConfigurationSection
    {
        #region Public interface configuration

        [TypeConverter(typeof(BooleanTypeConverter))]
        [Description("По умолчанию использовать крупные значки в панелях инструментов")]
        [Category(CATEGORY_UI)]
        [DisplayName("Использовать крупные значки в панелях инструментов")]
        [Browsable(true)]
        [DefaultValue(false)]
        [KSCategory("Дополнительно")]
        [KSUpdateBrowsable(true)]
        public override bool UseLargeImagesOnToolbar
        {
            get { return base.UseLargeImagesOnToolbar; }
            set { base.UseLargeImagesOnToolbar = value; }
        }

        #endregion

        #region Consts

        /// <summary>
        /// Used by the Category attribute above; being private, other sections cannot share it.
        /// </summary>
        private const string CATEGORY_UI = "Внешний вид";

        #endregion
    }
}
