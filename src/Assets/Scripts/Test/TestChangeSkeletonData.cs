/*
 * Editor test component that swaps the SkeletonDataAsset shown by an assigned SkeletonGraphic from
 * the inspector's context menu; only the "Change Asset1" entry assigns anything, setting asset1.
 */
using UnityEngine;
using Spine.Unity;
namespace Assets.Scripts.Test
{
    public class TestChangeSkeletonData : MonoBehaviour
    {
        #region Private Variables
        [SerializeField] private SkeletonDataAsset asset1;
        [SerializeField] private SkeletonDataAsset asset2;
        [SerializeField] private SkeletonGraphic skeletonGraphic;
        #endregion

        #region Public Methods

        [ContextMenu("Change Asset2")]
        public void SwitchAsset2()
        {
        }


        /// <summary>
        /// Unity finds ContextMenu methods by reflection, so this private method still appears in
        /// the menu.
        /// </summary>
        [ContextMenu("Change Asset1")]
        void SwitchAsset1()
        {
            skeletonGraphic.skeletonDataAsset = asset1;
        }
        #endregion

        #region Private Methods
        #endregion

    }
}
