namespace Allabex.SMEV.XML.Data.XML.Smev3.MVD.GISMU.commons
{
    public partial class MvdGismuRegistrationCommons_v1_2_0
    {
        /// <summary>
        /// A registration item that says no registration was found for the person.
        /// </summary>
        public interface INotFoundRegistration
        {
        }
    }
}
