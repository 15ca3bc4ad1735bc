/*
 * Owns the tokens in play. Allocate makes a token (pooled when the game runs in real time, a plain
 * engine object otherwise) and adds it to the list. Actualize moves each living token and tests
 * its collider points against the level's bubbles. It raises onBlast for hits that report a blast
 * and onEmptyBoard when the list becomes empty. ActualizeStates then releases dead tokens and
 * those outside the game window, and Clear releases all of them.
 */
namespace ixvito 
{
	using System.Collections.Generic;
	using CustomTools;
	using MemoryManagement;
	using System;
	using UnityEngine;

	public class TokenArray : MonoSingleton<TokenArray> 
	{
		[SerializeField]
		List<TokenEntry>		_entries = new List<TokenEntry>();

		[SerializeField]
		bool					_debugGizmos;

		List<IBubbleToken>		_tokens = new List<IBubbleToken>();
		CallbackList			_onEmptyBoard = new CallbackList();
		CallbackList<IBubble>	_onBlast = new CallbackList<IBubble>();

		bool					_tokenAreVisible;
		/// <summary>
		/// True when the last check found no tokens, so onEmptyBoard fires once per change to
		/// empty.
		/// </summary>
		bool					_isEmptyBoard;

		public int Count
		{
			get { return _tokens.Count; }
		}

		public IBubbleToken this[int i]
		{
			get { return _tokens[i]; }
		}

		public IPublicCallList<IBubble> onBlast
		{
			get{ return _onBlast; }
		}

		public IPublicCallList onEmptyBoard
		{
			get { return _onEmptyBoard; }
		}
		///////////////////////////////////////

		public void Init()
		{
			_tokenAreVisible = true;
			InitEntries();
			_isEmptyBoard = true;
		}

		public void DisableTokens()
		{
			_tokenAreVisible = false;
		}

		public void ActivateTokens()
		{
			_tokenAreVisible = true;
		}

		void InitEntries()
		{
			// Sorting by type lets _entries[(int)type] find an entry; this holds only with one
			// entry per type, numbered from 0.
			_entries.Sort((TokenEntry x, TokenEntry y) => x.type.CompareTo(y.type));

			if(MonoSingleton<GameSpecs>.instance.realTime)
			{
				for (int i = 0; i < _entries.Count; i++) 
				{
					_entries[i].Init();
				}
			}
		}

		public float GetScale(ETokenType type)
		{
			return _entries[(int)type].scale;
		}

		public void Clear()
		{
			for (int i = 0; i < _tokens.Count; i++) {
				_tokens[i].Release();
			}
			_tokens.Clear();
			_isEmptyBoard = true;
		}

		public IBubbleToken Allocate(ETokenType type, bool forceEngine = false)
		{
			// While tokens are disabled nothing is allocated, and null is returned.
			if(!_tokenAreVisible) {
				return null;
			}

			IBubbleToken token = null;

			// forceEngine makes an engine token even in real time.
			if(MonoSingleton<GameSpecs>.instance.realTime && ! forceEngine)
			{
				TokenBase tb = (TokenBase)_entries[(int)type].pool.GetFreeResource();
				tb.transform.parent = transform;
				token = tb;
			}
			else
			{
				switch(type)
				{
				case ETokenType.Blast:
					token = new EBubbleToken();
					break;
				case ETokenType.SuperBlast:
					token = new ESuperBlastToken ();
					break;
				case ETokenType.Bomb:
					token = new ETokenBomb ();
					break;
				case ETokenType.HLaser:
					token = new ETokenHLaser ();
					break;
				case ETokenType.VLaser:
					token = new ETokenVLaser ();
					break;
				case ETokenType.Snow:
					token = new ETokenSnow ();
					break;
				case ETokenType.Magma:
					token = new ETokenMagma ();
					break;
				}
			}

			token.isAlive = true;
			_tokens.Add(token);

			return token;
		}

		public void Actualize(ILevel level)
		{
			if(_tokens.Count == 0)
			{
				// Init and Clear set the flag, so a board that is empty from the start raises no
				// event.
				if(! _isEmptyBoard)
				{
					_isEmptyBoard = true;

					_onEmptyBoard.Call();
				}
			}
			else
			{
				_isEmptyBoard = false;

				for (int i = 0; i < _tokens.Count; i++) 
				{
					if(_tokens[i].isAlive) 
					{
						_tokens[i].Actualize();
						CollideWithLevel(_tokens[i], level);
					}
				}
			}
		}

		void CollideWithLevel(IBubbleToken t, ILevel level)
		{
			for (int i = 0; i < t.colliderPoints.Count; i++) 
			{
				Collide(t, level, t.colliderPoints[i]);	
			}

			// Tokens with an instant effect act for a single pass.
			if(t.instantEffect)
			{
				t.isAlive = false;
			}
		}

		void Collide(IBubbleToken t, ILevel level, Vector2i colliderPoint)
		{
			IBubble bubble = level.FindAtXY(colliderPoint);

			// A token never hits its own creator or a non-collidable bubble, and t.Collide makes
			// the final decision.
			if(bubble != null && bubble.isCollidable && bubble != t.creator && t.Collide(bubble))
			{
				bool destroyToken	= bubble.destroyTokenOnCollision;
				bool blast 			= bubble.OnHitFromToken(t);

				if(blast)
				{
					_onBlast.Call(bubble);
				}

				// The token survives when the bubble does not destroy tokens or when the token is
				// indestructible.
				t.isAlive = (!destroyToken || t.isIndestructible);
			}
		}	

		public void ActualizeStates()
		{
			// Compacts in place: survivors shift down over released slots, then the tail is cut.
			// Example with [A dead, B, C dead, D]: A frees slot 0, B moves to 0, C is released, D
			// moves to 1, and RemoveRange(2, 2) leaves [B, D].
			int writeIndex = -1;
			int count 	= 0;

			for (int i = 0; i < _tokens.Count; i++) 
			{
				IBubbleToken t = _tokens[i];

				if(! t.isAlive || ! MonoSingleton<GameBoard>.instance.IsInGameWindow(t.bounds)) 
				{
					t.Release();

					count ++;

					if(writeIndex == -1)
					{
						writeIndex = i;
					}
				}
				else if(writeIndex != -1)
				{
					_tokens[writeIndex] = t;
					writeIndex ++;
				}
			}

			if(writeIndex > -1)
			{
				_tokens.RemoveRange(writeIndex, count);
			}
		}

		void OnDrawGizmos()
		{
			if(_debugGizmos)
			{
				Gizmos.color = Color.black;

				for (int i = 0; i < _tokens.Count; i++) 
				{
					IBubbleToken t = _tokens[i];

					float scale = GetScale(t.type);

					// The sphere's radius is half a cell scaled by the token type's scale.
					float size 	= MonoSingleton<GameBoard>.instance.cellSize * scale * 0.5f;

					Vector2 pos = t.center;

					Gizmos.DrawSphere(pos, size);
				}
			}
		}
	}
}
