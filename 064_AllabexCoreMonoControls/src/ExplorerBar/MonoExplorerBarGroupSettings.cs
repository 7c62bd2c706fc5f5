/*
 * Owns the per-group settings of an explorer bar group and reaches that group by casting the owner
 * passed to the base constructor. It creates the small appearances object the first time it is
 * read. It subscribes to that object's change events, so header appearance changes travel from the
 * appearance up through these settings.
 */
using Allabex.Core.MonoControls.Shared;


using System.Security.Permissions;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;


// define namespace
namespace Allabex.Core.MonoControls.ExplorerBar
{
    /// <summary>
	/// Defines the settings of an explorer bar group
	/// </summary>
    public class MonoExplorerBarGroupSettings : MonoExplorerBarSettingsBase, ISerializable
	{

        #region Members

        private MonoExplorerBarGroupAppearances	m_appearancesSmall;

        #endregion //Members	
 
        #region Group

        public MonoExplorerBarGroup Group
        {
            get
            {
                // Returns null when the owner is not a MonoExplorerBarGroup.
                return Owner as MonoExplorerBarGroup;
            }
        }

        #endregion // Group


        

      

        public MonoExplorerBarGroupSettings(object owner): base(owner){}


        #region AppearancesSmall

        /// <summary>
        /// Determines the appearance of the group header.
        /// </summary>
        public MonoExplorerBarGroupAppearances AppearancesSmall
		{
			get
			{
				if (m_appearancesSmall == null)
				{
                    // Passing this lets the appearances object reach the group and the explorer
                    // bar through its GroupSettings.
                    m_appearancesSmall = new MonoExplorerBarGroupAppearances(this);
					m_appearancesSmall.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				return m_appearancesSmall;
			}
		}
		#endregion


        // implementation of ISerializable
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        { }
    }
}
