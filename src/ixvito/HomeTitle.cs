/*
 * Turns the home title about Y to a classic angle for Challenge and Arcade, or a dark angle for
 * World and MiniGame, animated or instantly. Other modes leave it unchanged.
 */
using UnityEngine;
using CustomTools;
using CustomAnim;

namespace ixvito
{
    public class HomeTitle : MonoBehaviour
    {
        [SerializeField]
        float _duration = 0;

        [SerializeField]
        string _curveName = null;

        [SerializeField]
        AnimComponent3D _anim = null;

        [SerializeField]
        [Header("Mode Specs")]
        float _angleForClassic = 0;

        [SerializeField]
        float _angleForDark = 0;

        /// <summary>
        /// _isClassic guards only the animated paths, which skip when the title is already in the
        /// requested state; the instant paths always apply. It starts false, so an animated
        /// SetToDark before any classic call returns without rotating.
        /// </summary>
        bool _isClassic = false;

        public void Set(EGameMode mode, bool withAnim)
        {
            switch(mode)
            {
                case EGameMode.Challenge:
                case EGameMode.Arcade:
                    SetToClassic(withAnim);
                    break;

                case EGameMode.World:
                case EGameMode.MiniGame:
                    SetToDark(withAnim);
                    break;
            }
        }
        void SetToClassic(bool withAnim)
        {
            if(withAnim)
            {
                if (_isClassic)
                    return;

                _anim.rotation.y.StartAnim(_angleForClassic, _duration, 0, null, null, _curveName);
            }
            else
            {
                // The instant path replaces the whole world rotation, x and z included.
                _anim.transform.rotation = Quaternion.Euler(0, _angleForClassic, 0);
            }

            _isClassic = true;
        }
        void SetToDark(bool withAnim)
        {
            if(withAnim)
            {
                if (!_isClassic)
                    return;

                _anim.rotation.y.StartAnim(_angleForDark, _duration, 0, null, null, _curveName);
            }
            else
            {
                _anim.transform.rotation = Quaternion.Euler(0, _angleForDark, 0);
            }

            _isClassic = false;
        }
    }
}
