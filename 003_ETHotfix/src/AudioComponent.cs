/*
 * Exposes one shared AudioComponent whose PlaySound takes a sound id, battle id, loop flag and
 * transform, and performs no action.
 */
using UnityEngine;
using ETModel;

namespace ETHotfix
{
    public class AudioComponent : SingleComponent<AudioComponent>
    {
        public void PlaySound(int soundID, long battleId = 0, bool isLoop = false, Transform playTrans = null)
        {
            
        }
    }
}
