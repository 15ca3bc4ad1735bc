/*
 * Adds a looping idle pulse on top of the generic button scale. On enable it polls every 0.1 s
 * until the AnimationManager exists and is initialised, then plays x and y list animations,
 * restarting both from the end of the longer list. Pressing stops the idle and plays the inherited
 * press scale. Releasing plays the inherited release and, unless the press was a click, resumes
 * the idle once the release ends.
 */
using System;
using UnityEngine;
using CustomTools;
using CustomAnim;

namespace ixvito
{
    public class PlayButtonAnim : GenericButtonAnim
    {
        [SerializeField] private AnimListConfig _xIdleScale;
        [SerializeField] private AnimListConfig _yIdleScale;

        private AnimListData _xAnim;
        private AnimListData _yAnim;

        private void Awake()
        {
            _anim = GetComponent<AnimComponentUI>();
        }

        private void TryToStartAnim()
        {
            AnimationManager instance = AnimationManager.internalInstance;
            if (instance == null || !instance.isInit)
            {
                Invoke("TryToStartAnim", 0.1f);
            }
            else
            {
                StartIdleAnim();
            }
        }

        private void InitAnimDatas()
        {
            if (_xAnim == null)
            {
                // The list data are fetched once and kept. Only _xAnim is checked, so both lists
                // are always fetched together.
                _xAnim = AnimationManager.instance.GetAnimListData(_xIdleScale);
                _yAnim = AnimationManager.instance.GetAnimListData(_yIdleScale);
            }
        }

        private void OnEnable()
        {
            TryToStartAnim();
        }

        private void OnDisable()
        {
            _anim.scale.x.Stop();
            _anim.scale.y.Stop();
        }

        public override void StartUpAnim(bool clicked, Action onEnd)
        {
            Action anim = () =>
            {
                if (onEnd != null)
                    onEnd.Invoke();
                // The active check means a button disabled during the release does not restart its
                // idle here; OnEnable starts it again later.
                if (!clicked && gameObject.activeInHierarchy)
                    StartIdleAnim();
            };
            base.StartUpAnim(clicked, anim);
        }

        public override void StartDownAnim()
        {
            InitAnimDatas();
            _anim.scale.x.Stop();
            _anim.scale.y.Stop();
            base.StartDownAnim();
        }

        private void StartIdleAnim()
        {
            InitAnimDatas();
            Action nextX = null, nextY = null;
            // The restart is attached to the longer list, so the shorter one always finishes
            // before both restart. When the totals are equal, y carries the restart.
            if (_xAnim.totalTime > _yAnim.totalTime)
            {
                nextX = StartIdleAnim;
            }
            else
            {
                nextY = StartIdleAnim;
            }
            _anim.scale.x.StartAnimList(_xAnim, nextX);
            _anim.scale.y.StartAnimList(_yAnim, nextY);
        }
    }
}
