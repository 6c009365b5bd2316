/*
 * Describes one achievement for several platforms: a global ID, an ID per platform and the number
 * of steps needed to finish it. Unity serializes the private fields, so they can be edited in the
 * inspector. Create builds an entry from an IDContainer.
 */
using System;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    [Serializable]
	public class AchievementMetadata : IIdentifierContainer
	{
        #region Fields

        [Tooltip("String used to uniquely identify achievement across all the platforms.")]
        [SerializeField]
        private string                      m_globalID;

        [Tooltip("Collection of identifiers, where each identifier is used to identify achievement in a specific platform game server.")]
        [SerializeField]
        private PlatformID[]                m_platformIDs;

        [Tooltip("The number of steps required to complete an achievement. Must be greater than 0.")]
        [SerializeField]
        private int                         m_noOfSteps = 1;

        #endregion

        #region Properties

        public int NoOfSteps
        {
            get
            {
                return m_noOfSteps;
            }
            set
            {
                m_noOfSteps = value;
            }
        }

		public string GlobalID 
		{ 
			get 
			{ 
				return m_globalID; 
			} 
            set
            {
                m_globalID = value;
            }
		}
        
        public PlatformID[] PlatformIDs 
		{ 
			get 
			{ 
				return m_platformIDs; 
			} 
            set
            {
                // Only the array reference is stored, so later edits to the caller's array show
                // through this property.
                m_platformIDs   = value;
            }
		}
        #endregion
        
        #region Static methods

        internal static AchievementMetadata Create(IDContainer _container)
        {
            // The step count is always reset to 1, and the container's PlatformIDs array is shared
            // rather than copied. A null container throws NullReferenceException.
            return new AchievementMetadata()
            {
                m_noOfSteps     = 1,
                m_globalID      = _container.GlobalID,
                m_platformIDs   = _container.PlatformIDs
            };
        }

        #endregion
	}
}
