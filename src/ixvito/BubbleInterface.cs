/*
 * Contracts for the two moving parts of a board. Bubbles hold a swappable state object and react
 * to hits from tokens or touches. Tokens are projectiles tied to a creator bubble; they step along
 * a direction on each update, can step back, and test collision against bubbles. Both are released
 * when done.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CustomTools;

namespace ixvito
{
    public interface IBubble
    {
        EBubbleType type { get; }
        IBubbleState state { get; }
        bool hitable { get; }
        bool alive { get; }
        bool isCollidable { get; }
        bool obstacle { get; }
        bool destroyTokenOnCollision { get; }
        bool toRemove { get; }
        int life { get; }
        Rect bounds { get; }
        Vector2i center { get; }
        Vector2i coord { get; }
        float minApparitionDuration { get; }

        void Init(DBubble data);
        bool IsAt(int x, int y);
        bool IsIn(float x, float y);
        bool OnHitFromToken(IBubbleToken token);
        bool OnHitFromTouch();

        void InitDisplayAnim();
        void StartDisplayAnim(float delay, Action onEnd, Action onStart);

        void Release();
    }

    public interface IBubbleState
    {
        EBubbleStateType type { get; }

        /// <summary>
        /// Each takes a value and returns one of the same type, so a state can keep or replace the
        /// bubble's own property.
        /// </summary>
        bool Alive(bool alive);
        bool IsCollidable(bool collidable);
        bool DestroyTokenOnCollision(bool destroyTokenOnCollision);
        int Life(int life);

        void Init();

        /// <summary>
        /// The bubble's own hit handler arrives as a delegate, so the state decides whether it
        /// runs. The out parameter must be set on every return and gives the state type to use
        /// afterwards.
        /// </summary>
        bool OnHitFromToken(out EBubbleStateType newStateAfter, IBubbleToken token, Func<bool> onHitFromToken);
        bool OnHitFromTouch(out EBubbleStateType newStateAfter, Func<bool> onHitFromTouch);

        void Release();
    }


    //Token

    public interface IBubbleToken
    {
        ETokenType type { get; }
        bool isAlive { get; set; }
        bool instantEffect { get; }
        List<Vector2i> colliderPoints { get; }
        Rect bounds { get; }
        Vector2i direction { get; }
        Vector2i center { get; }
        IBubble creator { get; }
        int damage { get; }
        bool isIndestructible { get; }

        void SetCreator(IBubble bubble);
        void SetPosition(int x, int y);
        void SetDirection(Vector2i direction);

        void Init(Color c, int damage, Vector2i direction);
        void Actualize();
        void ReverseActualize();

        bool Collide(IBubble bb);

        void Release();
    }
}
