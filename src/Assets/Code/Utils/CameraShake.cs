/*
 * Copies this component's inspector-set shake duration and strength onto each LevelInit enumerated
 * from PlayScreen.instance.
 */
using Assets.Code.Screens;
using UnityEngine;

namespace Assets.Code.Utils
{
    public class CameraShake : MonoBehaviour
    {

        [SerializeField] private float duration = .5f;
        [SerializeField] private float strength = .2f;

        public void shake()
        {
            // This only assigns the two values, and it affects only the LevelInit objects the
            // enumeration yields when shake runs.
            foreach (LevelInit levelInit in PlayScreen.instance)
            {
                levelInit.customShakeSeconds = duration;
                levelInit.customShakeMagnitude = strength;
            }
        }
    }
}
