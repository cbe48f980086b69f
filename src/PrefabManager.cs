/*
 * Gives gameplay code static access to pooled copies of effect, mask and platform piece prefabs
 * that are set on the persistent PrefabManager instance. Each pool property builds its PrefabPool
 * the first time it is read, from the matching field on Instance, and appends it to one shared
 * list, so a pool exists only once something has asked for it. The pools are static but their
 * prefabs come from Instance, so the instance's fields must be filled before any pool is first
 * read. Repool reaches the fire submerge pool through its property and so builds it first if
 * needed.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// PersistentInstance supplies Instance, which every pool getter below reads; the public fields are
/// the prefabs handed to the pools.
/// </summary>
public class PrefabManager : PersistentInstance<PrefabManager> {
	
	/// <summary>
	/// Shared by every pool property and created on demand, so any pool getter can append to it no
	/// matter which one runs first.
	/// </summary>
	private static List<IPrefabPool> _pools;
    private static List<IPrefabPool> pools {
        get {
            if (_pools == null) {
                _pools = new List<IPrefabPool>();
            }
                
            return _pools;
        }
    }
    
	public KAMovingCollectable mask;
	private static PrefabPool<KAMovingCollectable> _maskPool;
	public static PrefabPool<KAMovingCollectable> maskPool {
		get {
			if (_maskPool == null) {
				// The null check means each pool is built and added to the list at most once; an
				// unassigned mask field is passed straight to the constructor.
				_maskPool = new PrefabPool<KAMovingCollectable>(Instance.mask, 1, false,0,null,false,true);
				pools.Add(_maskPool);
			}
			return _maskPool;
		}
	}
	public KAMaskRespawnEffect maskRespawnEffect;
	private static PrefabPool<KAMaskRespawnEffect> _maskRespawnEffectPool;
public static PrefabPool<KAMaskRespawnEffect> maskRespawnEffectPool {
		get {
			if (_maskRespawnEffectPool == null) {
				_maskRespawnEffectPool = new PrefabPool<KAMaskRespawnEffect>(Instance.maskRespawnEffect, 1, false,0,null,false,true);
				pools.Add(_maskRespawnEffectPool);
			}
			return _maskRespawnEffectPool;
		}
	}
	public ParticleSystem maskRespawnCompleteEffect;
	private static PrefabPool<ParticleSystem> _maskRespawnCompleteEffectPool;
public static PrefabPool<ParticleSystem> maskRespawnCompleteEffectPool {
		get {
			if (_maskRespawnCompleteEffectPool == null) {
				_maskRespawnCompleteEffectPool = new PrefabPool<ParticleSystem>(Instance.maskRespawnCompleteEffect, 1, false,0,null,false,true);
				pools.Add(_maskRespawnCompleteEffectPool);
			}
			return _maskRespawnCompleteEffectPool;
		}
	}
	public KAMaskEyeEffect maskExplodeEffect;
	private static PrefabPool<KAMaskEyeEffect> _maskExplodeEffectPool;
public static PrefabPool<KAMaskEyeEffect> maskExplodeEffectPool {
		get {
			if (_maskExplodeEffectPool == null) {
				_maskExplodeEffectPool = new PrefabPool<KAMaskEyeEffect>(Instance.maskExplodeEffect, 1, false,0,null,false,true);
				pools.Add(_maskExplodeEffectPool);
			}
			return _maskExplodeEffectPool;
		}
	}
	public ParticleSystem fireSubmergeEffect;
	private static PrefabPool<ParticleSystem> _fireSubmergeEffectPool;
public static PrefabPool<ParticleSystem> fireSubmergeEffectPool {
		get {
			if (_fireSubmergeEffectPool == null) {
				// The effect pools pass a count above 1, true and a nonzero value after the
				// prefab, where the single-object pools above pass 1, false and 0.
				_fireSubmergeEffectPool = new PrefabPool<ParticleSystem>(Instance.fireSubmergeEffect, 4, true,1,null,false,true);
				pools.Add(_fireSubmergeEffectPool);
			}
			return _fireSubmergeEffectPool;
		}
	}
	public ParticleSystem fingerTapEffect;
	private static PrefabPool<ParticleSystem> _fingerTapEffectPool;
public static PrefabPool<ParticleSystem> fingerTapEffectPool {
		get {
			if (_fingerTapEffectPool == null) {
				_fingerTapEffectPool = new PrefabPool<ParticleSystem>(Instance.fingerTapEffect, 3, true,1,null,false,true);
				pools.Add(_fingerTapEffectPool);
			}
			return _fingerTapEffectPool;
		}
	}
	public ParticleSystem smokeTrailEffect;
	private static PrefabPool<ParticleSystem> _smokeTrailEffectPool;
public static PrefabPool<ParticleSystem> smokeTrailEffectPool {
		get {
			if (_smokeTrailEffectPool == null) {
				_smokeTrailEffectPool = new PrefabPool<ParticleSystem>(Instance.smokeTrailEffect, 2, true,1,null,false,true);
				pools.Add(_smokeTrailEffectPool);
			}
			return _smokeTrailEffectPool;
		}
	}
	public ParticleSystem perfectJumpEffect;
	private static PrefabPool<ParticleSystem> _perfectJumpEffectPool;
public static PrefabPool<ParticleSystem> perfectJumpEffectPool {
		get {
			if (_perfectJumpEffectPool == null) {
				_perfectJumpEffectPool = new PrefabPool<ParticleSystem>(Instance.perfectJumpEffect, 8, true,2,null,false,true);
				pools.Add(_perfectJumpEffectPool);
			}
			return _perfectJumpEffectPool;
		}
	}
	public ParticleSystem platformRevivalEffect;
	private static PrefabPool<ParticleSystem> _platformRevivalEffectPool;
public static PrefabPool<ParticleSystem> platformRevivalEffectPool {
		get {
			if (_platformRevivalEffectPool == null) {
				_platformRevivalEffectPool = new PrefabPool<ParticleSystem>(Instance.platformRevivalEffect, 3, true,1,null,false,true);
				pools.Add(_platformRevivalEffectPool);
			}
			return _platformRevivalEffectPool;
		}
	}
	public KALavaHoleHighlightEffect lavaHoleHighlightEffect;
	private static PrefabPool<KALavaHoleHighlightEffect> _lavaHoleHighlightEffectPool;
public static PrefabPool<KALavaHoleHighlightEffect> lavaHoleHighlightEffectPool {
		get {
			if (_lavaHoleHighlightEffectPool == null) {
				_lavaHoleHighlightEffectPool = new PrefabPool<KALavaHoleHighlightEffect>(Instance.lavaHoleHighlightEffect, 1, false,0,null,false,true);
				pools.Add(_lavaHoleHighlightEffectPool);
			}
			return _lavaHoleHighlightEffectPool;
		}
	}
	public KAMask Mask1;
	private static PrefabPool<KAMask> _Mask1Pool;
public static PrefabPool<KAMask> Mask1Pool {
		get {
			if (_Mask1Pool == null) {
				// Each of the four mask prefabs gets its own pool instance, and the caller picks
				// one by using the matching property.
				_Mask1Pool = new PrefabPool<KAMask>(Instance.Mask1, 1, false,0,null,false,true);
				pools.Add(_Mask1Pool);
			}
			return _Mask1Pool;
		}
	}
	public KAMask Mask2;
	private static PrefabPool<KAMask> _Mask2Pool;
public static PrefabPool<KAMask> Mask2Pool {
		get {
			if (_Mask2Pool == null) {
				_Mask2Pool = new PrefabPool<KAMask>(Instance.Mask2, 1, false,0,null,false,true);
				pools.Add(_Mask2Pool);
			}
			return _Mask2Pool;
		}
	}
	public KAMask Mask3;
	private static PrefabPool<KAMask> _Mask3Pool;
public static PrefabPool<KAMask> Mask3Pool {
		get {
			if (_Mask3Pool == null) {
				_Mask3Pool = new PrefabPool<KAMask>(Instance.Mask3, 1, false,0,null,false,true);
				pools.Add(_Mask3Pool);
			}
			return _Mask3Pool;
		}
	}
	public KAMask Mask4;
	private static PrefabPool<KAMask> _Mask4Pool;
public static PrefabPool<KAMask> Mask4Pool {
		get {
			if (_Mask4Pool == null) {
				_Mask4Pool = new PrefabPool<KAMask>(Instance.Mask4, 1, false,0,null,false,true);
				pools.Add(_Mask4Pool);
			}
			return _Mask4Pool;
		}
	}
	public KAPlatformPieceAnimator PieceAnimator_Red;
	private static PrefabPool<KAPlatformPieceAnimator> _PieceAnimator_RedPool;
public static PrefabPool<KAPlatformPieceAnimator> PieceAnimator_RedPool {
		get {
			if (_PieceAnimator_RedPool == null) {
				// The four piece animator pools are the only ones that pass true as the sixth
				// constructor argument; a new colour pool needs the same arguments to behave like
				// them.
				_PieceAnimator_RedPool = new PrefabPool<KAPlatformPieceAnimator>(Instance.PieceAnimator_Red, 1, false,0,null,true,true);
				pools.Add(_PieceAnimator_RedPool);
			}
			return _PieceAnimator_RedPool;
		}
	}
	public KAPlatformPieceAnimator PieceAnimator_Yellow;
	private static PrefabPool<KAPlatformPieceAnimator> _PieceAnimator_YellowPool;
public static PrefabPool<KAPlatformPieceAnimator> PieceAnimator_YellowPool {
		get {
			if (_PieceAnimator_YellowPool == null) {
				_PieceAnimator_YellowPool = new PrefabPool<KAPlatformPieceAnimator>(Instance.PieceAnimator_Yellow, 1, false,0,null,true,true);
				pools.Add(_PieceAnimator_YellowPool);
			}
			return _PieceAnimator_YellowPool;
		}
	}
	public KAPlatformPieceAnimator PieceAnimator_Green;
	private static PrefabPool<KAPlatformPieceAnimator> _PieceAnimator_GreenPool;
public static PrefabPool<KAPlatformPieceAnimator> PieceAnimator_GreenPool {
		get {
			if (_PieceAnimator_GreenPool == null) {
				_PieceAnimator_GreenPool = new PrefabPool<KAPlatformPieceAnimator>(Instance.PieceAnimator_Green, 1, false,0,null,true,true);
				pools.Add(_PieceAnimator_GreenPool);
			}
			return _PieceAnimator_GreenPool;
		}
	}
	public KAPlatformPieceAnimator PieceAnimator_Blue;
	private static PrefabPool<KAPlatformPieceAnimator> _PieceAnimator_BluePool;
public static PrefabPool<KAPlatformPieceAnimator> PieceAnimator_BluePool {
		get {
			if (_PieceAnimator_BluePool == null) {
				_PieceAnimator_BluePool = new PrefabPool<KAPlatformPieceAnimator>(Instance.PieceAnimator_Blue, 1, false,0,null,true,true);
				pools.Add(_PieceAnimator_BluePool);
			}
			return _PieceAnimator_BluePool;
		}
	}
	
	
	/// <summary>
	/// Passing pool properties as arguments runs each getter at the call site, so those pools are
	/// built and listed before gameplay first needs them.
	/// </summary>
	public static void Preload(params IPrefabPool[] preloadPools) {
		for (int i = 0; i < preloadPools.Length; ++i) {
			IPrefabPool p = preloadPools[i];
		}
	}

	/// <summary>
	/// Reading the property here builds the fire submerge pool if nothing has used it yet, so this
	/// call works at any time after Instance is set.
	/// </summary>
	public static void Repool() {
		// Repool effects that could still be loading
		fireSubmergeEffectPool.Repool();
	}

}
