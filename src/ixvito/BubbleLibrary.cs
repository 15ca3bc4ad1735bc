/*
 * Central registry for bubble kinds: each LibraryEntry holds one type's pools, life-based configs,
 * token color and sounds. BubbleLibrary finds an entry by casting an EBubbleType to a list index.
 * Init must run first. It sorts the entries by type and, only in real-time mode, creates every
 * entry's pools plus the shared shadow, eyes and eyebrow pools. Load and LoadAll then allocate or
 * clear entry pools so that the requested types hold instances. In instant mode no pools exist,
 * and ConstructBubble builds plain bubble objects instead.
 */
using CustomTools;
using MemoryManagement;
using System;
using System.Collections.Generic;
using UnityEngine;


namespace ixvito
{
    public class BubbleLibrary : MonoSingleton<BubbleLibrary>
    {
        #region FIELDS AND PROPERTIES

        /// <summary>
        /// One entry per bubble type. Every lookup below uses _entries[(int)type], which finds the
        /// right entry only if the sorted list holds exactly one entry per EBubbleType value,
        /// starting at zero, with no gaps.
        /// </summary>
        [SerializeField] private List<LibraryEntry> _entries = new List<LibraryEntry>();

        [Header("Specs")]

        [SerializeField] private float _bodyMechanicScale = 1.3384F;
        [SerializeField] private float _hitAnimDuration = 0.3F;

        /// <summary>
        /// Blast counts below this value play the mini intro sound; see PlayBlastIntroSound.
        /// </summary>
        [SerializeField] private int _maxBlastToPlayMiniSound = 4;

        /// <summary>
        /// Z positions given to eyes and eyebrows each time they are taken from their pools.
        /// </summary>
        [SerializeField] private int _eyesDepth;
        [SerializeField] private int _eyebrowDepth;
        [SerializeField] private Texture2D _defaultEyes;
        [SerializeField] private Texture2D _hitEyes;

        public Texture2D defaultEyes { get { return _defaultEyes; } }
        /// <summary>
        /// Reads the texture straight from the eyebrow prefab, so it does not need the eyebrow pool
        /// to exist.
        /// </summary>
        public Texture2D eyebrows { get { return ((BubbleEyebrow)_eyebrowEntry.Prefab).texture; } }
        public Texture2D hitEyes { get { return _hitEyes; } }
        public float hitAnimDuration { get { return _hitAnimDuration; } }
        public float bodyMechanicScale { get { return _bodyMechanicScale; } }

        /// <summary>
        /// _delayIntroMecanics, the first field under this header, is added to every delay passed
        /// to PlayIntroSound.
        /// </summary>
        [Header("Sounds")]

        [SerializeField] private float _delayIntroMecanics;

        [SerializeField] private RefAudioClip _genericTouchSound;
        [SerializeField] private RefAudioClip _genericPopSound;

        [SerializeField] private RefAudioClip _freezeSound;
        [SerializeField] private RefAudioClip _unfreezeSound;

        [SerializeField] private RefAudioClip _miniBlastIntroSound;
        [SerializeField] private RefAudioClip _blastIntroSound;

        [Header("Entries")]

        [SerializeField] private UnityPoolEntry _shadowEntry;
        [SerializeField] private UnityPoolEntry _eyesEntry;
        [SerializeField] private UnityPoolEntry _eyebrowEntry;

        /// <summary>
        /// Created in Init only when GameSpecs is in real-time mode; GetShadow, GetEyes and
        /// GetEyebrow depend on them.
        /// </summary>
        private UnityPool _shadowPool;
        private UnityPool _eyesPool;
        private UnityPool _eyebrowPool;

        #endregion

        public void Init()
        {
            if (SkinLibrary.instance != null)
                SkinLibrary.instance.Init();

            // Sorting by type lines up list position with the enum value, whatever order the
            // entries were given in the inspector. The (int)type indexing in every getter relies
            // on this.
            _entries.Sort(delegate (LibraryEntry x, LibraryEntry y)
            {
                return x.type.CompareTo(y.type);
            });

            // Pools are built only in real-time mode; in instant mode the entries are left
            // uninitialised.
            if (GameSpecs.instance.realTime)
            {
                // Each entry creates its alive and dead pools empty and marks itself unloaded, so
                // nothing is allocated until Load or LoadAll.
                for (int i = 0; i < _entries.Count; ++i)
                    _entries[i].Init();

                _shadowPool = UnityPoolTable.instance.AddPoolFromEntry(_shadowEntry);
                _eyesPool = UnityPoolTable.instance.AddPoolFromEntry(_eyesEntry);
                _eyebrowPool = UnityPoolTable.instance.AddPoolFromEntry(_eyebrowEntry);
            }
        }

        /// <summary>
        /// Makes the loaded set match the given types exactly: listed types are loaded, all others
        /// are unloaded, and only entries whose state differs are touched. For example, with Blast
        /// and Wall loaded, Load(EBubbleType.Blast) leaves Blast alone and clears Wall's pools. A
        /// type listed twice has no extra effect, and a call with no types unloads everything.
        /// </summary>
        public void Load(params EBubbleType[] types)
        {
            if (!GameSpecs.instance.realTime)
                return;

            for (int i = 0; i < _entries.Count; ++i)
            {
                bool needToBeLoaded = Array.Exists(types, x => x == _entries[i].type);
                if (needToBeLoaded != _entries[i].loaded)
                {
                    if (_entries[i].loaded)
                        _entries[i].Unload();
                    else
                        _entries[i].Load();
                }
            }
        }

        /// <summary>
        /// Loads every entry that is not yet loaded and, unlike Load, unloads none.
        /// </summary>
        public void LoadAll()
        {
            if (!GameSpecs.instance.realTime)
                return;

            for (int i = 0; i < _entries.Count; ++i)
                if (!_entries[i].loaded)
                    _entries[i].Load();
        }

        /// <summary>
        /// Hands out a pooled shadow without resetting its position or state.
        /// </summary>
        public ShadowBubble GetShadow()
        {
            return (ShadowBubble)_shadowPool.GetFreeResource();
        }

        /// <summary>
        /// Resets pooled eyes to x and y zero at _eyesDepth with no rotation. It also restores the
        /// default texture, so an instance reused from the pool does not keep a texture such as
        /// _hitEyes set on it earlier.
        /// </summary>
        public BubbleEyes GetEyes()
        {
            BubbleEyes be = (BubbleEyes)_eyesPool.GetFreeResource();

            Vector3 v = be.transform.position;
            v.x = 0F;
            v.y = 0F;
            v.z = _eyesDepth;
            be.transform.position = v;
            be.transform.rotation = Quaternion.identity;

            be.SetEyesTexture(_defaultEyes);

            return be;
        }

        /// <summary>
        /// Same position and rotation reset as GetEyes, at _eyebrowDepth, but the texture is left
        /// as it is.
        /// </summary>
        public BubbleEyebrow GetEyebrow()
        {
            BubbleEyebrow be = (BubbleEyebrow)_eyebrowPool.GetFreeResource();

            Vector3 v = be.transform.position;
            v.x = 0;
            v.y = 0;
            v.z = _eyebrowDepth;
            be.transform.position = v;
            be.transform.rotation = Quaternion.identity;

            return be;
        }

        /// <summary>
        /// Per-type UI art read from the entry's serialized data; it works without pools.
        /// </summary>
        public MechanicPart GetMechanicPart(EBubbleType type)
        {
            return _entries[(int)type].mechanicPart;
        }

        public BubbleBase GetAliveBubble(EBubbleType type)
        {
            return (BubbleBase)_entries[(int)type].alivePool.GetFreeResource();
        }

        public T GetDeadBubble<T>(EBubbleType type) where T : UnityPoolObject
        {
            return (T)_entries[(int)type].deadPool.GetFreeResource();
        }

        /// <summary>
        /// Color, texture and scale all come from the entry's config for the given life; see
        /// LibraryEntry.GetConfig for how life picks a config.
        /// </summary>
        public Color GetBubbleColor(EBubbleType type, int life)
        {
            return _entries[(int)type].GetConfig(life).Color;
        }

        public Color GetTokenColor(EBubbleType type)
        {
            return _entries[(int)type].tokenColor;
        }

        public Texture2D GetBubbleTexture(EBubbleType type, int life)
        {
            return _entries[(int)type].GetConfig(life).Texture;
        }

        public float GetBubbleScale(EBubbleType type, int life)
        {
            return _entries[(int)type].GetConfig(life).Scale;
        }

        /// <summary>
        /// World size of a bubble is the board cell size times the life config's scale. For
        /// example, a cell size of 2 and a scale of 0.8 give 1.6.
        /// </summary>
        public float GetBubbleSize(EBubbleType type, int life)
        {
            float size = GameBoard.instance.cellSize;
            float scale = GetBubbleScale(type, life);
            return size * scale;
        }

        /// <summary>
        /// With the default limit of 4, a count of 3 plays the mini sound, and 4 or more play the
        /// full blast intro.
        /// </summary>
        public void PlayBlastIntroSound(int blastCount)
        {
            if(blastCount < _maxBlastToPlayMiniSound)
            {
                SoundEventManager.I.PlayLocked(_miniBlastIntroSound);
            }
            else
            {
                SoundEventManager.I.PlayLocked(_blastIntroSound);
            }
        }

        public void PlayFreezeSound()
        {
            SoundEventManager.I.PlayLocked(_freezeSound);
        }

        /// <summary>
        /// The Frozen state wins over blocked and plays the shared unfreeze sound, ignoring the
        /// type's own sound switches. Otherwise the type's touch or blocked sound plays only if its
        /// EnableSound flag is set.
        /// </summary>
        public void PlayOnTouchSound(EBubbleType type, EBubbleStateType state, bool blocked = false)
        {
            if (state == EBubbleStateType.Frozen)
            {
                SoundEventManager.I.PlayLocked(_unfreezeSound);
            }
            else if (blocked == false)
            {
                if (_entries[(int)type].touchSound.EnableSound)
                {
                    RefAudioClip clip = _entries[(int)type].touchSound.Sound;
                    SoundEventManager.I.PlayLocked(clip);
                }
            }
            else
            {
                if (_entries[(int)type].blockedSound.EnableSound)
                {
                    RefAudioClip clip = _entries[(int)type].blockedSound.Sound;
                    SoundEventManager.I.PlayLocked(clip);
                }
            }
        }

        public void PlayOnPopSound(EBubbleType type, EBubbleStateType state)
        {
            if (_entries[(int)type].popSound.EnableSound)
            {
                RefAudioClip clip = _entries[(int)type].popSound.Sound;
                SoundEventManager.I.PlayLocked(clip);
            }
        }

        /// <summary>
        /// The caller's delay is lengthened by _delayIntroMecanics. For example, 0.2 plus 0.5 gives
        /// a total delay of 0.7.
        /// </summary>
        public void PlayIntroSound(EBubbleType type, float delay)
        {
            LibraryEntry le = _entries[(int)type];

            if (le.showUpSound.EnableSound)
                SoundEventManager.I.PlayLocked(le.showUpSound.Sound, delay + _delayIntroMecanics);
        }

        /// <summary>
        /// In real-time mode the bubble comes from the type's alive pool, which must have been
        /// loaded first; otherwise a new object of the matching class is made.
        /// </summary>
        public IBubble ConstructBubble(EBubbleType type, bool realtime)
        {
            IBubble b = null;

            if (realtime)
            {
                b = GetAliveBubble(type);
            }
            else
            {
                // Wall and Treasure share EBubbleWall. Any type without a case leaves b null, and
                // null is returned.
                switch (type)
                {
                    case EBubbleType.Blast:
                        b = new EBubbleBlast();
                        break;
                    case EBubbleType.Wall:
                    case EBubbleType.Treasure:
                        b = new EBubbleWall();
                        break;
                    case EBubbleType.Rebound:
                        b = new EBubbleRebound();
                        break;
                    case EBubbleType.Ghost:
                        b = new EBubbleGhost();
                        break;
                    case EBubbleType.SuperBlast:
                        b = new EBubleSuperBlast();
                        break;
                    case EBubbleType.Stone:
                        b = new EBubbleStone();
                        break;
                    case EBubbleType.Glass:
                        b = new EBubbleGlass();
                        break;
                    case EBubbleType.Bomb:
                        b = new EBubbleBomb();
                        break;
                    case EBubbleType.HLaser:
                        b = new EBubbleHLaser();
                        break;
                    case EBubbleType.VLaser:
                        b = new EBubbleVLaser();
                        break;
                    case EBubbleType.Virus:
                        b = new EBubbleVirus();
                        break;
                    case EBubbleType.Snow:
                        b = new EBubbleSnow();
                        break;
                    case EBubbleType.Magma:
                        b = new EBubbleMagma();
                        break;
                    case EBubbleType.LShield:
                        b = new EBubbleLShield();
                        break;
                    case EBubbleType.TShield:
                        b = new EBubbleTShield();
                        break;
                    case EBubbleType.RShield:
                        b = new EBubbleRShield();
                        break;
                    case EBubbleType.BShield:
                        b = new EBubbleBShield();
                        break;
                    case EBubbleType.LBreath:
                        b = new EBubbleLBreath();
                        break;
                    case EBubbleType.TBreath:
                        b = new EBubbleTBreath();
                        break;
                    case EBubbleType.RBreath:
                        b = new EBubbleRBreath();
                        break;
                    case EBubbleType.BBreath:
                        b = new EBubbleBBreath();
                        break;
                }
            }

            return b;
        }

    }

    /// <summary>
    /// UI description of a type's mechanic: a texture plus its skin anchor and skin depth.
    /// </summary>
    [System.Serializable]
    public class MechanicPart
    {
        public Texture2D Texture;
        public ESkinAnchor Anchor;
        public ESkinDepth Depth;
    }

    /// <summary>
    /// Serialized asset for one bubble type: its life configs, colors, sounds and alive and dead
    /// pool entries. Init creates the pools empty, Load allocates them and Unload clears them.
    /// _loaded records which of the last two ran most recently.
    /// </summary>
    public class LibraryEntry : ScriptableObject
    {
        #region FIELDS ANS PROPERTIES

        [Header("InGame Specs")]
        [SerializeField] private EBubbleType _type;

        /// <summary>
        /// Indexed by life minus one, so the first element is the config for life 1 and also the
        /// fallback.
        /// </summary>
        [SerializeField] private List<BubbleConfig> _configListByLife = new List<BubbleConfig>();

        [SerializeField] private Color _tokenColor;

        [Header("For UI")]
        [SerializeField] private MechanicPart _mechanicPart;


        /// <summary>
        /// A clip plus a switch. BubbleLibrary plays the clip only when EnableSound is true, which
        /// is the default.
        /// </summary>
        [System.Serializable]
        public class SoundEntry
        {
            public RefAudioClip Sound;
            public bool EnableSound = true;
        }


        [Header("Sounds")]
        [SerializeField] private SoundEntry _popSound;
        [SerializeField] private SoundEntry _touchSound;
        [SerializeField] private SoundEntry _showUpSound;
        [SerializeField] private SoundEntry _blockedSound;


        [Header("Memory Management")]
        [SerializeField] private UnityPoolEntry _alivePoolEntry;
        [SerializeField] private UnityPoolEntry _deadPoolEntry;

        public EBubbleType type { get { return _type; } }
        public Color tokenColor { get { return _tokenColor; } }
        public UnityPool deadPool { get { return _deadPool; } }
        public UnityPool alivePool { get { return _alivePool; } }
        public bool loaded { get { return _loaded; } }
        public SoundEntry popSound { get { return _popSound; } }
        public SoundEntry touchSound { get { return _touchSound; } }
        public SoundEntry showUpSound { get { return _showUpSound; } }
        public SoundEntry blockedSound { get { return _blockedSound; } }
        public MechanicPart mechanicPart { get { return _mechanicPart; } }
        #endregion

        #region MEMORY MANAGEMENT
        private bool _loaded;
        private UnityPool _deadPool;
        private UnityPool _alivePool;

        /// <summary>
        /// Pools are made only for pool entries with a prefab. The same check guards Load and
        /// Unload, so a type without a prefab simply has no pool.
        /// </summary>
        public void Init()
        {
            _loaded = false;

            if (_alivePoolEntry != null && _alivePoolEntry.Prefab != null)
            {
                _alivePool = UnityPoolTable.instance.AddPoolFromEntry(_alivePoolEntry);
                // Cleared right after creation so the entry holds no instances until Load.
                _alivePool.Clear();
            }
            if (_deadPoolEntry != null && _deadPoolEntry.Prefab != null)
            {
                _deadPool = UnityPoolTable.instance.AddPoolFromEntry(_deadPoolEntry);
                _deadPool.Clear();
            }
        }

        public void Load()
        {
            _loaded = true;

            if (_alivePoolEntry != null && _alivePoolEntry.Prefab != null)
                _alivePool.Allocate();

            if (_deadPoolEntry != null && _deadPoolEntry.Prefab != null)
                _deadPool.Allocate();
        }

        public void Unload()
        {
            _loaded = false;

            if (_alivePoolEntry != null && _alivePoolEntry.Prefab != null)
                _alivePool.Clear();

            if (_deadPoolEntry != null && _deadPoolEntry.Prefab != null)
                _deadPool.Clear();
        }


        #endregion

        /// <summary>
        /// Out-of-range lives fall back to the first config. With three configs, life 2 returns
        /// index 1, while life 0 and life 4 both return index 0. With an empty list even the
        /// fallback index is out of range and throws.
        /// </summary>
        public BubbleConfig GetConfig(int life)
        {
            // -1 porque id 1 é o primeiro [0]

            life--;

            if (life < 0 || life >= _configListByLife.Count)
            {
                return _configListByLife[0];
            }

            return _configListByLife[life];
        }

    }
}
