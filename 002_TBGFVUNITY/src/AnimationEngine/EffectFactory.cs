/*
 * Builds and recycles the timed visual effects of the animation engine: plain and animated
 * sprites, looping and framed clips, grouped effects and grid effects. Each effect carries a list
 * of tweens that key values, animations and sounds over frame ranges. Most objects are taken from
 * pools that Initialize sets up through CreatePools, and go back through Release. Release first
 * returns every tween, then dispatches on the exact runtime type to a handler that returns the
 * effect and any sprite renderer it owns. Higher-level builders combine primitives (CreateReadyGo,
 * CreateAnimation, CreateLoop, CreateFramed) with tween helpers (AddMove, AddFade, AddScale,
 * AddRotation) into groups for cut-ins, character moves, lights and scenery. The shared instance
 * needs Initialize, which supplies the loading manager that resolves names, and SetRoot, which
 * supplies the parent transform, before most builders can run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WelteLor.MathHelper.Tween;
using TBGFV.DataModel;
using TBGFV.GameCharacters;
using TBGFV_UNITY.Mono;
using TBGFV_UNITY.Mono.Serialized.DataModel;
using App.TextLabels;
using App.WrappedText;
using Audio;
using TweenProperty = AnimationEngine.EventBus.TweenProperty;

namespace AnimationEngine
{
	internal partial class EffectFactory
	{
		/// <summary>
		/// Backing field for Instance(); it stays null until the first call creates the shared
		/// factory.
		/// </summary>
		private static EffectFactory instance;

		/// <summary>
		/// Four rows, one per wood cube in AddWoodCubes, each holding three points that are added
		/// to the cubes' shared position. Each row adds its own x shift to all three x values, so
		/// row 0 starts at (-378, -224). AddWoodCubes moves a cube from its row's first point to
		/// its last point.
		/// </summary>
		private UnityEngine.Vector2[][] woodCubeOffsets =
		{
			new UnityEngine.Vector2[]
			{
				new UnityEngine.Vector2(-324+-54,-224),
				new UnityEngine.Vector2(-12+-54,-72),
				new UnityEngine.Vector2(146+-54,268)
			},
			new UnityEngine.Vector2[]
			{
				new UnityEngine.Vector2(-270+-60,-242),
				new UnityEngine.Vector2(83+-60,-63),
				new UnityEngine.Vector2(254+-60,338)
			},
			new UnityEngine.Vector2[]
			{
				new UnityEngine.Vector2(-348+-42,-284),
				new UnityEngine.Vector2(162+-42,-170),
				new UnityEngine.Vector2(348+-42,250)
			},
			new UnityEngine.Vector2[]
			{
				new UnityEngine.Vector2(-270+-72,-302),
				new UnityEngine.Vector2(107+-72,-287),
				new UnityEngine.Vector2(394+-72,42)
			}
		};

		/// <summary>
		/// Start and end angles in degrees for the four wood cubes, indexed like woodCubeOffsets.
		/// AddRotation negates both when mirrored, so row 0 turns from -27 to 11, or from 27 to -11
		/// when mirrored.
		/// </summary>
		private int[][] woodCubeRotations =
		{
			new[] {-27,11},
			new[] {-17,37},
			new[] {-27,13},
			new[] {-17,17}
		};

		/// <summary>
		/// Start, middle and end offsets for the four pieces of CreateCubeBreak, added to the break
		/// position. Each piece flies from start to middle and then from middle to end, in two
		/// 20-frame legs.
		/// </summary>
		private Vector2[][] cubeBreakOffsets =
		{
			new Vector2[]
			{
				new Vector2(0,0),
				new Vector2(288,122),
				new Vector2(497,525)
			},
			new Vector2[]
			{
				new Vector2(-21,-2),
				new Vector2(-420,102),
				new Vector2(-575,552)
			},
			new Vector2[]
			{
				new Vector2(-3,-22),
				new Vector2(278,-71),
				new Vector2(552,253)
			},
			new Vector2[]
			{
				new Vector2(-27,-21),
				new Vector2(-292,-15),
				new Vector2(-490,341)
			}
		};
		/// <summary>
		/// Final angle for each cube-break piece, indexed like cubeBreakOffsets. Each piece turns
		/// from 0 to this angle and is negated when mirrored.
		/// </summary>
		private int[] cubeBreakRotations = {90, -98, 90, -72};

		/// <summary>
		/// Set by Initialize. Every builder that resolves a sprite, material or sound by name calls
		/// through it, so those builders hit a null reference if Initialize has not run.
		/// </summary>
		private LoadingManager loadingManager;

		/// <summary>
		/// Parent transform for pooled and Root-parented sprites. It stays null until SetRoot is
		/// called.
		/// </summary>
		internal Transform Root { get; private set; }

		/// <summary>
		/// Fills the type-to-handler table that Release dispatches on. The pools are not made here;
		/// Initialize makes them.
		/// </summary>
		public EffectFactory()
		{
			releaseHandlers = new Dictionary<Type, EffectHandler>();

			// One handler per concrete effect type. Release looks up effect.GetType() exactly, so
			// a subclass of any of these nine types needs its own entry, or Release throws.
			releaseHandlers.Add(typeof (AnimatedEffect), ReleaseAnimated);
			releaseHandlers.Add(typeof (EffectGroup), ReleaseGroup);
			releaseHandlers.Add(typeof (LoopingEffect), ReleaseLoop);
			releaseHandlers.Add(typeof (FramedEffect), ReleaseFramed);
			releaseHandlers.Add(typeof (SpriteFrameEffect), ReleaseSpriteFrame);
			releaseHandlers.Add(typeof (ReadyGoSprite), ReleaseReadyGo);
			releaseHandlers.Add(typeof (GridEffect), ReleaseGridEffect);
			releaseHandlers.Add(typeof (GridEffectGroup), ReleaseGridGroup);
			releaseHandlers.Add(typeof (StaticEffect), ReleaseStatic);
		}

		/// <summary>
		/// Lazily creates the shared factory on the first call and returns the same object
		/// afterwards. Many builders below call Instance() for some of their steps, so they assume
		/// they are running on that shared object.
		/// </summary>
		public static EffectFactory Instance()
		{
			return instance ?? (instance = new EffectFactory());
		}

		/// <summary>
		/// Must run before any builder. It stores the loading manager used to resolve names, then
		/// calls CreatePools, which sets up the pools that every Take and Return here uses.
		/// </summary>
		internal void Initialize(LoadingManager manager)
		{
			loadingManager = manager;
			CreatePools();
		}

		/// <summary>
		/// Makes one new object from each of nine pools with CreateNew and hands them out together.
		/// The loop, framed and sprite-frame pools are not part of the bundle.
		/// </summary>
		internal EffectBundle CreateBundle()
		{
			return new EffectBundle()
			{
				sprite = spritePool.CreateNew(),
				animatedSprite = animatedSpritePool.CreateNew(),
				readyGo = readyGoPool.CreateNew(),
				animatedEffect = animatedEffectPool.CreateNew(),
				group = groupPool.CreateNew(),
				tween = tweenPool.CreateNew(),
				gridEffect = gridEffectPool.CreateNew(),
				gridGroup = gridGroupPool.CreateNew(),
				indicator = indicatorPool.CreateNew()
			};
		}

		/// <summary>
		/// Each child goes through Release, so nested groups and every child's tweens are returned
		/// recursively before the group itself goes back to groupPool.
		/// </summary>
		private void ReleaseGroup(Effect effect)
		{
			EffectGroup group = (EffectGroup) effect;
			for (int i = 0; i < group.GetChildren().Count; i++)
			{
				Release(group.GetChildren()[i]);
			}

			groupPool.Return(group);
		}

		/// <summary>
		/// The effect owns its AnimatedSprite renderer. Alpha is zeroed and the renderer is reset
		/// before the renderer goes to animatedSpritePool and the effect goes to
		/// animatedEffectPool, where later Takes reuse them.
		/// </summary>
		private void ReleaseAnimated(Effect effect)
		{
			AnimatedEffect animated = (AnimatedEffect)effect;
			animated.SetAlpha(0);
			animated.GetRenderer().ResetForPool();
			animatedSpritePool.Return(animated.GetRenderer());
			animatedEffectPool.Return(animated);
		}

		/// <summary>
		/// Same steps as ReleaseAnimated, but the effect goes to loopPool. The renderer goes to
		/// animatedSpritePool, which is where CreatePooledMovable takes the loop sprites built in
		/// this class.
		/// </summary>
		private void ReleaseLoop(Effect effect)
		{
			LoopingEffect loop = (LoopingEffect)effect;
			effect.SetAlpha(0);
			loop.GetRenderer().ResetForPool();
			animatedSpritePool.Return(loop.GetRenderer());
			loopPool.Return(loop);
		}

		/// <summary>
		/// Alpha is zeroed first. Then the renderer is reset and returned to animatedSpritePool,
		/// and the effect is returned to framedPool.
		/// </summary>
		private void ReleaseFramed(Effect effect)
		{
			effect.SetAlpha(0);
			FramedEffect framed = (FramedEffect)effect;
			framed.GetRenderer().ResetForPool();
			animatedSpritePool.Return(framed.GetRenderer());
			framedPool.Return(framed);
		}

		/// <summary>
		/// SpriteFrameEffect and ReadyGoSprite hold plain sprites that came from spritePool, so their
		/// sprites go back to spritePool and not to animatedSpritePool.
		/// </summary>
		private void ReleaseSpriteFrame(Effect effect)
		{
			effect.SetAlpha(0);
			SpriteFrameEffect frame = (SpriteFrameEffect)effect;
			frame.GetRenderer().ResetForPool();
			spritePool.Return(frame.GetRenderer());
			spriteFramePool.Return(frame);
		}

		/// <summary>
		/// Hides the effect, resets its plain sprite renderer, returns the renderer to spritePool
		/// and returns the effect to readyGoPool.
		/// </summary>
		private void ReleaseReadyGo(Effect effect)
		{
			ReadyGoSprite sprite = (ReadyGoSprite) effect;
			sprite.SetAlpha(0);
			sprite.GetRenderer().ResetForPool();
			spritePool.Return(sprite.GetRenderer());
			readyGoPool.Return(sprite);
		}

		private void ReleaseStatic(Effect effect)
		{
			StaticEffect staticEffect = (StaticEffect)effect;
			staticEffect.GetRenderer();
		}

		/// <summary>
		/// Returns the indicators (ReleaseAll also empties their list), drops the persistent flag,
		/// then returns the grid effect. Release has already returned this effect's tweens before
		/// this handler runs.
		/// </summary>
		private void ReleaseGridEffect(Effect effect)
		{
			GridEffect grid = (GridEffect) effect;
			ReleaseAll(grid.GetIndicators());
			grid.ClearPersistent();
			gridEffectPool.Return(grid);
		}

		/// <summary>
		/// Each item goes through Release, so its tweens and indicators are returned too. The item
		/// list is not emptied here; CreateTimeline clears it when the group is taken again.
		/// </summary>
		private void ReleaseGridGroup(Effect effect)
		{
			GridEffectGroup group = (GridEffectGroup) effect;
			List<GridEffect> items = group.GetItems();
			for (int i = 0; i < items.Count; i++)
			{
				Release(items[i]);
			}

			gridGroupPool.Return(group);
		}

		/// <summary>
		/// Tweens go back to tweenPool one by one. The list is not cleared here.
		/// </summary>
		private void ReleaseAll(List<TweenEffect> tweens)
		{
			for (int i = 0; i < tweens.Count; i++)
			{
				tweenPool.Return(tweens[i]);
			}
		}

		/// <summary>
		/// A null or empty list returns at once. Otherwise every indicator goes back to
		/// indicatorPool and the list is cleared, so the owning grid effect no longer holds pooled
		/// indicators.
		/// </summary>
		private void ReleaseAll(List<Indicator> indicators)
		{
			if (indicators == null || indicators.Count == 0)
			{
				return;
			}
			for (int i = 0; i < indicators.Count; i++)
			{
				indicatorPool.Return(indicators[i]);
			}
			indicators.Clear();
		}

		/// <summary>
		/// Single entry point for returning any effect; a null effect is ignored. Tweens are
		/// returned first for every type, then the handler for the exact runtime type returns the
		/// rest. A type missing from releaseHandlers throws only after its tweens have already gone
		/// back to tweenPool.
		/// </summary>
		internal void Release(Effect effect)
		{
			if (effect == null)
			{
				return;
			}
			Type type = effect.GetType();
			ReleaseAll(effect.GetTweens());
			if (releaseHandlers.ContainsKey(type))
			{
				releaseHandlers[type](effect);
			}
			else
			{
				throw new Exception("Unknown Effect Released to EffectFactory");
			}
		}

		/// <summary>
		/// For sprites used without an effect wrapper. The kind is read before ResetForPool runs.
		/// The switch returns only Sprite2 kinds, to spritePool, and Movable kinds, to
		/// animatedSpritePool after a cast.
		/// </summary>
		internal void ReleaseSprite(PortraitController sprite)
		{
			EffectKind kind = sprite.GetKind();
			sprite.ResetForPool();
			switch (kind)
			{
				case EffectKind.Sprite2:
					spritePool.Return(sprite);
					return;
				case EffectKind.Movable:
					animatedSpritePool.Return((AnimatedSprite)sprite);
					return;
			}
		}

		/// <summary>
		/// Every tween in the factory is built here from tweenPool. A sound is resolved by its enum
		/// member name through the loading manager; Sounds.None skips the lookup and passes a null
		/// clip. Frames are doubles, and one-frame keys use the range [frame, frame + 1].
		/// </summary>
		internal TweenEffect CreateTween(TweenProperty property, double start, double change, double startFrame, double endFrame, TweenType tweenType, Sounds sound = Sounds.None)
		{
			TweenEffect tween = tweenPool.Take();
			AudioClip clip = null;
			// The name lookup runs only for a real sound, so tweens without a sound cost no
			// loading-manager call.
			if (sound != Sounds.None)
			{
				clip = loadingManager.GetSoundEffect(sound.ToString());
			}

			tween.Init(property, start, change, startFrame, endFrame, tweenType, clip);
			return tween;
		}

		/// <summary>
		/// The CreatePortrait overloads each build a new, unpooled PortraitController and
		/// initialise it on the given parent, or on Root for the name-only overload.
		/// </summary>
		internal PortraitController CreatePortrait(Transform parent, string spriteName, Vector2 position, Vector2 origin, bool mirrored, bool flag = false)
		{
			PortraitController portrait = new PortraitController();
			portrait.Init(parent, loadingManager.GetSprite(spriteName), position, origin, mirrored);
			return portrait;
		}

		internal PortraitController CreatePortrait(Transform parent, string spriteName, bool flag = false)
		{
			PortraitController portrait = new PortraitController();
			portrait.Init(parent, loadingManager.GetSprite(spriteName));
			return portrait;
		}

		internal PortraitController CreatePortrait(Transform parent, SpriteData spriteData, bool flag = false)
		{
			PortraitController portrait = new PortraitController();
			portrait.Init(parent, spriteData);
			return portrait;
		}

		/// <summary>
		/// Parents to Root, so SetRoot must have run first.
		/// </summary>
		internal PortraitController CreatePortrait(string spriteName, bool flag = false)
		{
			PortraitController portrait = new PortraitController();
			portrait.Init(Root, loadingManager.GetSprite(spriteName));
			return portrait;
		}

		/// <summary>
		/// Unpooled, like CreatePortrait. CreatePooledMovable is the version that draws from animatedSpritePool.
		/// </summary>
		internal AnimatedSprite CreateMovable(string spriteName, bool mirrored = false)
		{
			AnimatedSprite sprite = new AnimatedSprite();
			sprite.Init(Root, loadingManager.GetSprite(spriteName), Vector2.zero, Vector2.zero, mirrored);
			sprite.FlipX(mirrored);
			return sprite;
		}

		/// <summary>
		/// CreateSprite and its variants take from spritePool and parent to Root. mirrored goes to
		/// Init and flipped goes to FlipX, so the two settings are independent of each other.
		/// </summary>
		internal PortraitController CreateSprite(string spriteName, Vector2 position, Vector2 origin, bool mirrored, bool flipped = false)
		{
			PortraitController sprite = spritePool.Take();
			sprite.Init(Root, loadingManager.GetSprite(spriteName), position, origin, mirrored);
			sprite.FlipX(flipped);
			return sprite;
		}

		internal PortraitController CreateSprite(string spriteName, bool flipped = false)
		{
			PortraitController sprite = spritePool.Take();
			sprite.Init(Root, loadingManager.GetSprite(spriteName));
			sprite.FlipX(flipped);
			return sprite;
		}

		/// <summary>
		/// Same as CreateSprite(string, bool), with a material from the loading manager applied
		/// after the flip.
		/// </summary>
		internal PortraitController CreateSpriteWithMaterial(string spriteName, string materialName, bool flipped = false)
		{
			PortraitController sprite = spritePool.Take();
			sprite.Init(Root, loadingManager.GetSprite(spriteName));
			sprite.FlipX(flipped);
			sprite.SetMaterial(loadingManager.GetMaterial(materialName));
			return sprite;
		}

		internal Material LoadMaterial(string materialName)
		{
			return loadingManager.GetMaterial(materialName);
		}

		internal PortraitController CreateSpriteNamed(string unused, string spriteName, bool flipped = false)
		{
			PortraitController sprite = spritePool.Take();
			sprite.Init(Root, loadingManager.GetSprite(spriteName));
			sprite.FlipX(flipped);
			return sprite;
		}

		/// <summary>
		/// Pooled counterpart of CreateMovable; mirrored goes both to Init and to FlipX. The
		/// string-based animated builders below get their sprite here, and the sprite goes back to
		/// the pool together with its effect on Release.
		/// </summary>
		internal AnimatedSprite CreatePooledMovable(string spriteName, bool mirrored = false)
		{
			AnimatedSprite sprite = animatedSpritePool.Take();
			sprite.Init(Root, loadingManager.GetSprite(spriteName), Vector2.zero, Vector2.zero, mirrored);
			sprite.FlipX(mirrored);
			return sprite;
		}

		/// <summary>
		/// Wraps an existing sprite. ReleaseLoop returns that sprite to animatedSpritePool, so the
		/// loop owns the sprite from this point on.
		/// </summary>
		internal LoopingEffect CreateLoop(AnimatedSprite sprite, int startFrame, int endFrame, Vector2 position, float speed = 1f)
		{
			LoopingEffect loop = loopPool.Take();
			loop.Init(sprite, startFrame, endFrame, position, speed);
			return loop;
		}

		internal LoopingEffect CreateLoop(string spriteName, string animation, bool mirrored, int startFrame, int endFrame, Vector2 position, float speed = 1f)
		{
			// Takes the sprite from the pool through Instance(). The sprite becomes owned by the
			// loop and is returned to animatedSpritePool when the loop is released.
			AnimatedSprite sprite = Instance().CreatePooledMovable(spriteName, mirrored);
			sprite.Play(animation);
			return CreateLoop(sprite, startFrame, endFrame, position, speed);
		}

		/// <summary>
		/// Same as the overload above, with origin and flip also passed to Init.
		/// </summary>
		internal LoopingEffect CreateLoop(AnimatedSprite sprite, int startFrame, int endFrame, Vector2 position, Vector2 origin, bool flip, float speed = 1f)
		{
			LoopingEffect loop = loopPool.Take();
			loop.Init(sprite, startFrame, endFrame, position, origin, flip, speed);
			return loop;
		}

		internal LoopingEffect CreateLoop(string spriteName, string animation, bool mirrored, int startFrame, int endFrame, Vector2 position, Vector2 origin, bool flip, float speed = 1f)
		{
			AnimatedSprite sprite = Instance().CreatePooledMovable(spriteName, mirrored);
			sprite.Play(animation);
			return CreateLoop(sprite, startFrame, endFrame, position, origin, flip, speed);
		}

		/// <summary>
		/// loopLength goes to the framed effect's Init together with the frame range. ReleaseFramed
		/// returns the sprite along with the effect.
		/// </summary>
		internal FramedEffect CreateFramed(AnimatedSprite sprite, int startFrame, int endFrame, Vector2 position, float loopLength, float speed = 1f)
		{
			FramedEffect framed = framedPool.Take();
			framed.Init(sprite, startFrame, endFrame, position, loopLength, speed);
			return framed;
		}

		internal FramedEffect CreateFramed(string spriteName, string animation, bool mirrored, int startFrame, int endFrame, Vector2 position, float loopLength, float speed = 1f)
		{
			AnimatedSprite sprite = Instance().CreatePooledMovable(spriteName, mirrored);
			sprite.Play(animation);
			return CreateFramed(sprite, startFrame, endFrame, position, loopLength, speed);
		}

		/// <summary>
		/// The int-frame overloads show one frame with ShowFrame instead of playing a named
		/// animation.
		/// </summary>
		internal FramedEffect CreateFramed(string spriteName, int frame, bool mirrored, int startFrame, int endFrame, Vector2 position, float loopLength, float speed = 1f)
		{
			AnimatedSprite sprite = Instance().CreatePooledMovable(spriteName, mirrored);
			sprite.ShowFrame(frame);
			return CreateFramed(sprite, startFrame, endFrame, position, loopLength, speed);
		}

		internal FramedEffect CreateFramed(AnimatedSprite sprite, int startFrame, int endFrame, Vector2 position, Vector2 origin, bool flip, float loopLength, float speed = 1f)
		{
			FramedEffect framed = framedPool.Take();
			framed.Init(sprite, startFrame, endFrame, position, origin, flip, loopLength, speed);
			return framed;
		}

		internal FramedEffect CreateFramed(string spriteName, string animation, bool mirrored, int startFrame, int endFrame, Vector2 position, Vector2 origin, bool flip, float loopLength, float speed = 1f)
		{
			AnimatedSprite sprite = Instance().CreatePooledMovable(spriteName, mirrored);
			sprite.Play(animation);
			return CreateFramed(sprite, startFrame, endFrame, position, origin, flip, loopLength, speed);
		}

		internal FramedEffect CreateFramed(string spriteName, int frame, bool mirrored, int startFrame, int endFrame, Vector2 position, Vector2 origin, bool flip, float loopLength, float speed = 1f)
		{
			AnimatedSprite sprite = Instance().CreatePooledMovable(spriteName, mirrored);
			sprite.ShowFrame(frame);
			return CreateFramed(sprite, startFrame, endFrame, position, origin, flip, loopLength, speed);
		}

		/// <summary>
		/// Builds a pooled plain sprite through CreateSprite, passing mirrored as its flip, selects
		/// the frame with SetSprite, and then wraps it. ReleaseSpriteFrame returns that sprite to
		/// spritePool.
		/// </summary>
		internal SpriteFrameEffect CreateSpriteFrame(string spriteName, int frame, bool mirrored, int startFrame, int endFrame, Vector2 position, Vector2 origin, bool flip, float loopLength, float speed = 1f)
		{
			PortraitController sprite = Instance().CreateSprite(spriteName, mirrored);
			sprite.SetSprite(frame);
			return CreateSpriteFrame(sprite, startFrame, endFrame, position, origin, flip, loopLength, speed);
		}

		internal SpriteFrameEffect CreateSpriteFrame(PortraitController sprite, int startFrame, int endFrame, Vector2 position, Vector2 origin, bool flip, float loopLength, float speed = 1f)
		{
			SpriteFrameEffect frame = spriteFramePool.Take();
			frame.Init(sprite, startFrame, endFrame, position, origin, flip, loopLength, speed);
			return frame;
		}

		/// <summary>
		/// Private; outside callers use the string overloads, which first take the sprite from
		/// animatedSpritePool.
		/// </summary>
		private AnimatedEffect CreateAnimation(AnimatedSprite sprite, int startFrame, int endFrame, Vector2 position, float speed = 1f)
		{
			AnimatedEffect animation = animatedEffectPool.Take();
			animation.Init(sprite, startFrame, endFrame, position, speed);
			return animation;
		}

		internal AnimatedEffect CreateAnimation(string spriteName, string animationName, bool mirrored, int startFrame, int endFrame, Vector2 position, float speed = 1f)
		{
			AnimatedSprite sprite = Instance().CreatePooledMovable(spriteName, mirrored);
			sprite.Play(animationName);
			return CreateAnimation(sprite, startFrame, endFrame, position, speed);
		}

		/// <summary>
		/// Works out endFrame from the clip instead of taking it as an argument.
		/// </summary>
		internal AnimatedEffect CreateFullAnimation(string spriteName, string animationName, bool mirrored, int startFrame, Vector2 position, float speed = 1f)
		{
			AnimatedSprite sprite = Instance().CreatePooledMovable(spriteName, mirrored);
			sprite.Play(animationName);
			// Counts 60 frames per second: clip length times play count times 60, rounded by
			// Convert.ToInt32. A 0.41 clip played once gives 24.6, which rounds to 25, so the
			// effect runs from startFrame to startFrame + 25.
			int length = Convert.ToInt32(60f * sprite.ClipLength() * sprite.PlayCount());
			return CreateAnimation(sprite, startFrame, startFrame + length, position, speed);
		}

		internal AnimatedEffect CreateAnimation(string spriteName, int frame, bool mirrored, int startFrame, int endFrame, Vector2 position, float speed = 1f)
		{
			AnimatedSprite sprite = Instance().CreatePooledMovable(spriteName, mirrored);
			sprite.ShowFrame(frame);
			return CreateAnimation(sprite, startFrame, endFrame, position, speed);
		}

		internal AnimatedEffect CreateFullAnimation(string spriteName, int frame, bool mirrored, int startFrame, Vector2 position, float speed = 1f)
		{
			AnimatedSprite sprite = Instance().CreatePooledMovable(spriteName, mirrored);
			sprite.ShowFrame(frame);
			int length = Convert.ToInt32(60f * sprite.ClipLength() * sprite.PlayCount());
			return CreateAnimation(sprite, startFrame, startFrame + length, position, speed);
		}

		private AnimatedEffect CreateAnimation(AnimatedSprite sprite, int startFrame, int endFrame, Vector2 position, Vector2 origin, bool flip, float speed = 1f)
		{
			AnimatedEffect animation = animatedEffectPool.Take();
			animation.Init(sprite, startFrame, endFrame, position, origin, flip, speed);
			return animation;
		}

		internal AnimatedEffect CreateAnimation(string spriteName, string animationName, bool mirrored, int startFrame, int endFrame, Vector2 position, Vector2 origin, bool flip, float speed = 1f)
		{
			AnimatedSprite sprite = Instance().CreatePooledMovable(spriteName, mirrored);
			sprite.Play(animationName);
			return CreateAnimation(sprite, startFrame, endFrame, position, origin, flip, speed);
		}

		internal AnimatedEffect CreateFullAnimation(string spriteName, string animationName, bool mirrored, int startFrame, Vector2 position, Vector2 origin, bool flip, float speed = 1f)
		{
			AnimatedSprite sprite = Instance().CreatePooledMovable(spriteName, mirrored);
			sprite.Play(animationName);
			int length = Convert.ToInt32(60f * sprite.ClipLength() * sprite.PlayCount());
			return CreateAnimation(sprite, startFrame, startFrame + length, position, origin, flip, speed);
		}

		/// <summary>
		/// ReadyGo effects hold a plain PortraitController. flip and flag go to Init, and
		/// ReleaseReadyGo returns the sprite to spritePool.
		/// </summary>
		internal ReadyGoSprite CreateReadyGo(PortraitController sprite, int startFrame, int endFrame, Vector2 position, Vector2 origin, bool flip, bool flag = false, float speed = 1f)
		{
			ReadyGoSprite readyGo = readyGoPool.Take();
			readyGo.Init(sprite, startFrame, endFrame, position, origin, flip, flag, speed);
			return readyGo;
		}

		internal ReadyGoSprite CreateReadyGo(string spriteName, bool mirrored, int startFrame, int endFrame, Vector2 position, Vector2 origin, bool flip, bool flag = false, float speed = 1f)
		{
			PortraitController sprite = Instance().CreateSprite(spriteName, mirrored);
			return CreateReadyGo(sprite, startFrame, endFrame, position, origin, flip, flag, speed);
		}

		/// <summary>
		/// Shorthand that uses origin Vector2.zero and flip false.
		/// </summary>
		internal ReadyGoSprite CreateReadyGo(string spriteName, bool mirrored, int startFrame, int endFrame, Vector2 position, bool flag = false, float speed = 1f)
		{
			return CreateReadyGo(spriteName, mirrored, startFrame, endFrame, position, Vector2.zero, false, flag, speed);
		}

		/// <summary>
		/// startFrame and origin go to Init; callers add the children through GetChildren().
		/// </summary>
		internal EffectGroup CreateGroup(int startFrame, Vector2 origin)
		{
			EffectGroup group = groupPool.Take();
			group.Init(startFrame, origin);
			return group;
		}

		internal Indicator CreateIndicator(int startFrame, int endFrame)
		{
			Indicator indicator = indicatorPool.Take();
			indicator.Init(startFrame, endFrame);
			return indicator;
		}

		/// <summary>
		/// A grid effect starts at the grid's own position with style 31, row 0, column 0 and layer
		/// 10, the same defaults CreateGridProjectile uses.
		/// </summary>
		internal GridEffect CreateGridEffect(GridBase grid, int startFrame, int endFrame)
		{
			GridEffect effect = gridEffectPool.Take();
			effect.Init(grid, grid.GetPosition(), startFrame, endFrame, 31, 0, 0, 10);
			return effect;
		}

		internal GridEffect CreateGridEffect(GridBase grid, Vector2 position, int startFrame, int endFrame)
		{
			GridEffect effect = gridEffectPool.Take();
			effect.Init(grid, position, startFrame, endFrame, 31, 0, 0, 10);
			return effect;
		}

		/// <summary>
		/// Clears the items after taking the group, because ReleaseGridGroup returns the items
		/// without emptying the list.
		/// </summary>
		internal GridEffectGroup CreateTimeline()
		{
			GridEffectGroup timeline = gridGroupPool.Take();
			timeline.ClearItems();
			return timeline;
		}

		/// <summary>
		/// A move is two tweens: property e gets the x start and change, and property F gets the y
		/// start and change, each with its own easing. A sound given here is attached to both
		/// tweens. Moving (0,0) to (100,-50) gives changes of 100 and -50.
		/// </summary>
		internal void AddMove(Effect effect, Vector2 from, Vector2 to, double startFrame, double endFrame, TweenType xTween = TweenType.Linear, TweenType yTween = TweenType.Linear, Sounds sound = Sounds.None)
		{
			Vector2 change = to - from;
			TweenEffect xMove = CreateTween(TweenProperty.e, from.x, change.x, startFrame, endFrame, xTween, sound);
			effect.AddTween(xMove);
			TweenEffect yMove = CreateTween(TweenProperty.F, from.y, change.y, startFrame, endFrame, yTween, sound);
			effect.AddTween(yMove);
		}

		/// <summary>
		/// Both end points pass through PortraitController.MirroredOffset with origin and mirrored
		/// before the move is built.
		/// </summary>
		internal void AddMove(Effect effect, Vector2 from, Vector2 to, Vector2 origin, bool mirrored, double startFrame, double endFrame, TweenType xTween = TweenType.Linear, TweenType yTween = TweenType.Linear, Sounds sound = Sounds.None)
		{
			Vector2 start = PortraitController.MirroredOffset(from, origin, mirrored);
			Vector2 end = PortraitController.MirroredOffset(to, origin, mirrored);
			AddMove(effect, start, end, startFrame, endFrame, xTween, yTween, sound);
		}

		/// <summary>
		/// Mirroring negates only the x of the offset. From (10,0) by (50,20), mirrored, the move
		/// ends at (-40,20).
		/// </summary>
		internal void AddMoveBy(Effect effect, Vector2 from, Vector2 offset, bool mirrored, double startFrame, double endFrame, TweenType xTween = TweenType.Linear, TweenType yTween = TweenType.Linear, Sounds sound = Sounds.None)
		{
			if (mirrored)
			{
				offset = new Vector2(-offset.x, offset.y);
			}
			Vector2 to = from + offset;
			AddMove(effect, from, to, startFrame, endFrame, xTween, yTween, sound);
		}

		/// <summary>
		/// An axis whose value does not change gets no tween. Scaling (1,0.2) to (1,0.4) therefore
		/// adds only an H tween with change 0.2.
		/// </summary>
		internal void AddScale(Effect effect, Vector2 from, Vector2 to, double startFrame, double endFrame, TweenType xTween = TweenType.Linear, TweenType yTween = TweenType.Linear, Sounds sound = Sounds.None)
		{
			Vector2 change = to - from;
			if (change.x != 0)
			{
				TweenEffect xScale = CreateTween(TweenProperty.g, from.x, change.x, startFrame, endFrame, xTween, sound);
				effect.AddTween(xScale);
			}
			if (change.y != 0)
			{
				TweenEffect yScale = CreateTween(TweenProperty.H, from.y, change.y, startFrame, endFrame, yTween, sound);
				effect.AddTween(yScale);
			}
		}

		internal void SetScale(Effect effect, double scale, double frame, Sounds sound = Sounds.None)
		{
			SetScale(effect, new Vector2((float)scale, (float)scale), frame, sound);
		}

		/// <summary>
		/// Fixes the scale at one frame with two zero-change tweens spanning [frame, frame + 1].
		/// Unlike AddScale, both axes always get a tween, even when a value is 0.
		/// </summary>
		internal void SetScale(Effect effect, Vector2 scale, double frame, Sounds sound = Sounds.None)
		{
			TweenEffect xScale = CreateTween(TweenProperty.g, scale.x, 0, frame, frame + 1, TweenType.Linear, sound);
			effect.AddTween(xScale);


			TweenEffect yScale = CreateTween(TweenProperty.H, scale.y, 0, frame, frame + 1, TweenType.Linear, sound);
			effect.AddTween(yScale);
		}

		internal void AddScale(Effect effect, float from, float to, double startFrame, double endFrame, TweenType xTween = TweenType.Linear, TweenType yTween = TweenType.Linear, Sounds sound = Sounds.None)
		{
			AddScale(effect, new Vector2(from, from), new Vector2(to, to), startFrame, endFrame, xTween, yTween, sound);
		}
		
		/// <summary>
		/// One tween on property f that starts at from with change to minus from; fading 1 to 0
		/// gives a change of -1.
		/// </summary>
		internal void AddFade(Effect effect, double from, double to, double startFrame, double endFrame, TweenType tweenType = TweenType.Linear, Sounds sound = Sounds.None)
		{
			double change = to - from;
			TweenEffect fade = CreateTween(TweenProperty.f, from, change, startFrame, endFrame, tweenType, sound);
			effect.AddTween(fade);
		}

		/// <summary>
		/// Same shape as AddFade, but on property A.
		/// </summary>
		internal void AddValueTween(Effect effect, double from, double to, double startFrame, double endFrame, TweenType tweenType = TweenType.Linear, Sounds sound = Sounds.None)
		{
			double change = to - from;
			TweenEffect tween = CreateTween(TweenProperty.A, from, change, startFrame, endFrame, tweenType, sound);
			effect.AddTween(tween);
		}

		/// <summary>
		/// One E tween spanning a single frame. Its start slot holds the mirrored x and its change
		/// slot holds y; the other E tweens in this class are built the same way, with x first and
		/// y second.
		/// </summary>
		internal void SetPosition(Effect effect, Vector2 position, Vector2 origin, bool mirrored, double frame, Sounds sound = Sounds.None)
		{
			Vector2 target = PortraitController.MirroredOffset(position, origin, mirrored);
			TweenEffect place = CreateTween(TweenProperty.E, target.x, target.y, frame, frame + 1, TweenType.Linear, sound);
			effect.AddTween(place);
		}

		/// <summary>
		/// Mirroring negates both angles before the change is computed, so 0 to 90 becomes 0 to
		/// -90.
		/// </summary>
		internal void AddRotation(Effect effect, double from, double to, double startFrame, double endFrame, bool mirrored, TweenType tweenType = TweenType.Linear, Sounds sound = Sounds.None)
		{
			if (mirrored)
			{
				from = -from;
				to = -to;
			}
			double change = to - from;
			TweenEffect rotation = CreateTween(TweenProperty.i, from, change, startFrame, endFrame, tweenType, sound);
			effect.AddTween(rotation);
		}

		/// <summary>
		/// One-frame tween with zero change that holds the angle, negated when mirrored.
		/// </summary>
		internal void SetRotation(Effect effect, double angle, double frame, bool mirrored, Sounds sound = Sounds.None)
		{
			if (mirrored)
			{
				angle = -angle;
			}
			TweenEffect rotation = CreateTween(TweenProperty.i, angle, 0, frame, frame + 1, TweenType.Linear, sound);
			effect.AddTween(rotation);
		}
		
		internal void PlayAnimation(Effect effect, string animationName, double startFrame, double endFrame)
		{
			// This tween carries no value, only the animation hash in animationHash over the frame span.
			TweenEffect tween = Instance().CreateTween(TweenProperty.N, 0, 0, startFrame, endFrame, TweenType.Linear, Sounds.None);
			tween.animationHash = Animator.StringToHash(animationName);
			effect.AddTween(tween);
		}

		/// <summary>
		/// Same as the string overload, but with a precomputed hash, as the unit markers use.
		/// </summary>
		internal void PlayAnimation(Effect effect, int animationHash, double startFrame, double endFrame)
		{
			TweenEffect tween = Instance().CreateTween(TweenProperty.N, 0, 0, startFrame, endFrame, TweenType.Linear, Sounds.None);
			tween.animationHash = animationHash;
			effect.AddTween(tween);
		}

		/// <summary>
		/// One-frame L tween with zero values whose only job is to carry the sound clip.
		/// </summary>
		internal void PlaySound(Effect effect, double frame, Sounds sound)
		{
			TweenEffect tween = Instance().CreateTween(TweenProperty.L, 0, 0, frame, frame + 1, TweenType.Linear, sound);
			effect.AddTween(tween);
		}

		/// <summary>
		/// Keeps one persistent marker per player in unitMarkers and creates it on first use. The
		/// new marker fades from 0.5 to 1 over its whole length and plays that player's marker
		/// animation. startFrame and endFrame matter only on that first call. Every call adds a new
		/// indicator with its own range to the same marker.
		/// </summary>
		private void ShowUnitMarker(GridBase grid, int startFrame, int endFrame, int indicatorStart, int indicatorEnd, int player)
		{
			Indicator indicator = indicatorPool.Take();
			indicator.Init(indicatorStart, indicatorEnd);
			if (unitMarkers[player] == null)
			{
				unitMarkers[player] = CreateGridEffect(grid, startFrame, endFrame);
				unitMarkers[player].SetPersistent(true);
				AddFade(unitMarkers[player], 0.5, 1, 0, unitMarkers[player].FrameCount(), TweenType.Linear, Sounds.None);
				PlayAnimation(unitMarkers[player], UnitData.UnitMarkerHashes[player], 0, 1);
			}
			unitMarkers[player].AddIndicator(indicator);
		}

		/// <summary>
		/// Same pattern as ShowUnitMarker, using the single sharedMarker and
		/// GridBase.sharedMarkerAnimation.
		/// </summary>
		private void ShowSharedMarker(GridBase grid, int startFrame, int endFrame, int indicatorStart, int indicatorEnd)
		{
			Indicator indicator = indicatorPool.Take();
			indicator.Init(indicatorStart, indicatorEnd);
			if (sharedMarker == null)
			{
				sharedMarker = CreateGridEffect(grid, startFrame, endFrame);
				sharedMarker.SetPersistent(true);
				AddFade(sharedMarker, 0.5, 1, 0, sharedMarker.FrameCount(), TweenType.Linear, Sounds.None);
				PlayAnimation(sharedMarker, GridBase.sharedMarkerAnimation, 0, 1);
			}
			sharedMarker.AddIndicator(indicator);
		}

		/// <summary>
		/// The flight time equals the speed in frames: 10 * speed / 10, so speed 10 lasts 10 frames
		/// and speed 25 lasts 25. The int cast drops any fraction.
		/// </summary>
		internal GridEffect CreateGridProjectile(int startFrame, GridBase grid, Vector2 from, Vector2 to, int style = 31, int row = 0, int column = 0, int layer = 10, int speed = 10)
		{
			Vector2 change = to - from;
			float duration = 10f;
			duration *= speed / 10f;
			int endFrame = (int) duration + startFrame;
			GridEffect projectile = gridEffectPool.Take();
			projectile.Init(grid, from, startFrame, endFrame, style, row, column, layer);
			// Both tweens count from 0 to endFrame − startFrame. x is eased linearly and y
			// exponentially, so the path bends between from and to.
			TweenEffect xMove = CreateTween(TweenProperty.e, from.x, change.x, 0, endFrame - startFrame, TweenType.Linear);
			TweenEffect yMove = CreateTween(TweenProperty.F, from.y, change.y, 0, endFrame - startFrame, TweenType.Exponential);
			projectile.AddTween(xMove);
			projectile.AddTween(yMove);
			return projectile;
		}

		/// <summary>
		/// Uses the maskPixel sprite with flag true and the caller's scale, and moves x by -200
		/// over the effect's frame range.
		/// </summary>
		internal ReadyGoSprite CreateMaskWipe(int startFrame, int endFrame, Vector2 position, Vector2 scale)
		{
			ReadyGoSprite mask = CreateReadyGo("maskPixel", false, startFrame, endFrame, position, true);
			mask.SetScale(scale);
			TweenEffect move = CreateTween(TweenProperty.e, mask.PositionPx().x, -200, startFrame, endFrame, TweenType.Linear);
			mask.AddTween(move);
			return mask;
		}

		/// <summary>
		/// A 200-frame loop of the slice animation, plus a J tween that starts at 0 with change 100
		/// over the same frames.
		/// </summary>
		internal LoopingEffect CreateSliceLoop(int startFrame, Vector2 position, bool mirrored = false)
		{
			AnimatedSprite sprite = CreatePooledMovable("tsubMain", mirrored);
			sprite.Play("slice");
			LoopingEffect loop = CreateLoop(sprite, startFrame, startFrame + 200, position);
			TweenEffect tween = CreateTween(TweenProperty.J, 0, 0 + 100, startFrame, startFrame + 200, TweenType.Linear);
			loop.AddTween(tween);
			return loop;
		}

		/// <summary>
		/// Builds four pieces from cubeBreakOffsets. mirrored selects sprite frames 4–7 instead of
		/// 0–3 and negates the rotations, but does not change the positions. Each piece lives from
		/// startFrame to endFrame + 40, and its keys count from duration = endFrame − startFrame.
		/// With start 100 and end 130, a piece rests until 30, moves to its middle point over
		/// 30–50, moves to its end point over 50–70 while turning, and fades over the last 10
		/// frames of FrameCount().
		/// </summary>
		internal EffectGroup CreateCubeBreak(int startFrame, int endFrame, Vector2 position, bool mirrored)
		{
			EffectGroup group = CreateGroup(startFrame, Vector2.zero);

			int duration = (endFrame - startFrame);
			int frameOffset = 0;
			if (mirrored)
			{
				frameOffset = cubeBreakOffsets.Length;
			}
			for (int i = 0; i < cubeBreakOffsets.Length; i++)
			{
				Vector2 start = position + cubeBreakOffsets[i][0];
				Vector2 middle = position + cubeBreakOffsets[i][1];
				Vector2 end = position + cubeBreakOffsets[i][2];
				ReadyGoSprite piece = CreateReadyGo("cubeBreak", false, startFrame, endFrame + 0 + 40, start, false);
				piece.GetRenderer().SetSprite(i + frameOffset);
				AddMove(piece, start, middle, duration, duration + 20);
				AddMove(piece, middle, end, duration + 20, duration + 20 + 20);
				AddRotation(piece, 0, cubeBreakRotations[i], duration, duration + 20 + 20, mirrored);
				AddFade(piece, 1, 0, piece.FrameCount() - 10, piece.FrameCount());

				group.GetChildren().Add(piece);
			}
			return group;
		}

		internal ReadyGoSprite CreateRafaelCutin(int startFrame, Vector2 origin, bool mirrored = false)
		{
			return CreateCutin("rafaelCutin", startFrame, origin, mirrored);
		}

		internal ReadyGoSprite CreateLeonCutin(int startFrame, Vector2 origin, bool mirrored = false)
		{
			return CreateCutin("leonCutin", startFrame, origin, mirrored);
		}

		internal ReadyGoSprite CreatePengCutin(int startFrame, Vector2 origin, bool mirrored = false)
		{
			return CreateCutin("pengCutin", startFrame, origin, mirrored);
		}

		internal ReadyGoSprite CreateHarlandCutin(int startFrame, Vector2 origin, bool mirrored = false)
		{
			return CreateCutin(CharacterName.Harland + "Cutin", startFrame, origin, mirrored);
		}

		/// <summary>
		/// Default entry point: the cut-in starts at (-1000, 600), which the overload below mirrors
		/// and offsets by origin.
		/// </summary>
		internal ReadyGoSprite CreateCutin(string spriteName, int startFrame, Vector2 origin, bool mirrored = false)
		{
			return CreateCutin(spriteName, startFrame, origin, new Vector2(-1000, 600), mirrored);
		}

		/// <summary>
		/// Total life is 90 frames: 19 frames moving in to screen x 960, 30 frames drifting to
		/// 1100, then 19 frames out to 2920. Each leg starts at the previous leg's end, GetEndFrame().
		/// </summary>
		internal ReadyGoSprite CreateCutin(string spriteName, int startFrame, Vector2 origin, Vector2 from, bool mirrored = false)
		{
			PortraitController sprite = spritePool.Take();
			sprite.Init(Root, loadingManager.GetSprite(spriteName));
			sprite.FlipX(!mirrored);
			ReadyGoSprite cutin = readyGoPool.Take();
			// start, hold and exit are mirrored and offset by origin, but center is used as it
			// stands, so the first leg targets x 960 whatever the mirroring.
			Vector2 start = PortraitController.Mirror(from, mirrored) + origin;
			Vector2 center = new Vector2(0 + 960, 600);
			Vector2 hold = PortraitController.Mirror(new Vector2(0 + 1100, 600), mirrored) + origin;
			Vector2 exit = PortraitController.Mirror(new Vector2(2920, 600), mirrored) + origin;
			cutin.Init(sprite, startFrame, 90 + startFrame, start, false);
			// Each leg starts from the previous target. The first leg starts from the effect's
			// current pixel x, and each change is target minus start.
			TweenEffect move = CreateTween(TweenProperty.e, cutin.PositionPx().x, center.x - cutin.PositionPx().x, startFrame, 19 + startFrame, TweenType.Linear);
			cutin.AddTween(move);
			move = CreateTween(TweenProperty.e, center.x, hold.x - center.x, move.GetEndFrame(), 30 + move.GetEndFrame(), TweenType.Linear);
			cutin.AddTween(move);
			move = CreateTween(TweenProperty.e, hold.x, exit.x - hold.x, move.GetEndFrame(), 19 + move.GetEndFrame(), TweenType.Linear);
			cutin.AddTween(move);
			return cutin;
		}

		/// <summary>
		/// Slides from position + (1010,550) to position + (1270,520).
		/// </summary>
		internal ReadyGoSprite CreateSlideIn(string spriteName, int startFrame, Vector2 origin, Vector2 position, bool mirrored = false)
		{
			Vector2 offset = new Vector2(1010,550);
			Vector2 target = new Vector2(offset.x + 260, offset.y - 30);
			return CreateSlide(spriteName,startFrame,origin,position,offset,target,mirrored);
		}

		/// <summary>
		/// Only y changes: the sprite goes from position + (1010,550) to position + (1010,520).
		/// </summary>
		internal ReadyGoSprite CreateDropIn(string spriteName, int startFrame, Vector2 origin, Vector2 position, bool mirrored = false)
		{
			Vector2 offset = new Vector2(1010, 550);
			Vector2 target = new Vector2(offset.x, offset.y - 30);
			return CreateSlide(spriteName, startFrame, origin, position, offset, target, mirrored);
		}

		/// <summary>
		/// Both end points pass through MirroredOffset, and the ReadyGo flip is !mirrored. Over 40
		/// frames the sprite moves, fades in to 0.9 over 0–20 with QuadraticIn, and fades back to 0
		/// over 20–40.
		/// </summary>
		internal ReadyGoSprite CreateSlide(string spriteName, int startFrame, Vector2 origin, Vector2 position, Vector2 fromOffset, Vector2 toOffset, bool mirrored = false)
		{
			Vector2 from = PortraitController.MirroredOffset(position+fromOffset, origin, mirrored);
			Vector2 to = PortraitController.MirroredOffset(position+toOffset, origin, mirrored);
			int length = 0 + 40;
			ReadyGoSprite slide = Instance().CreateReadyGo(spriteName, !mirrored, startFrame, startFrame + length, from,false);
			AddMove(slide, from, to, 0, length);
			AddFade(slide, 0, 0.9, 0,0 + 20, TweenType.QuadraticIn);
			AddFade(slide, 0.9, 0, 0 + 20, length, TweenType.Exponential);
			return slide;
		}

		/// <summary>
		/// Two overlay bars at y 92 and y 1052, each at alpha 0.8 and scale 2. The top bar slides
		/// over frames 0–12 and the bottom bar over 8–19, and both fade out over their last 30
		/// frames. Only the x of each end point is tweened.
		/// </summary>
		internal EffectGroup CreateOverlayWipe(int startFrame, int endFrame, Vector2 origin, bool mirrored = false)
		{
			float scale = 2;
			float left = -1200;
			float right = 1396;
			float alpha = 0.8f;
			Vector2 topStart = PortraitController.Mirror(new Vector2(left, 92), mirrored) + origin;
			Vector2 topEnd = PortraitController.Mirror(new Vector2(right, topStart.y), mirrored) + origin;
			Vector2 bottomStart = PortraitController.Mirror(new Vector2(left, 1052), mirrored) + origin;
			Vector2 bottomEnd = PortraitController.Mirror(new Vector2(right, bottomStart.y), mirrored) + origin;
			ReadyGoSprite top = CreateReadyGo("overlay",!mirrored,startFrame,endFrame,topStart,false);
			top.SetAlpha(alpha);
			top.SetScale(new Vector2(scale,scale));
			TweenEffect topMove = CreateTween(TweenProperty.e, top.PositionPx().x, topEnd.x - top.PositionPx().x, 0, 0 + 12, TweenType.Linear);
			top.AddTween(topMove);
			AddFade(top, alpha, 0, top.FrameCount() -30, top.FrameCount());
			ReadyGoSprite bottom = CreateReadyGo("overlay", !mirrored, startFrame, endFrame, bottomStart,false);
			bottom.SetScale(new Vector2(scale, scale));
			bottom.SetAlpha(alpha);
			TweenEffect bottomMove = CreateTween(TweenProperty.e, bottom.PositionPx().x, bottomEnd.x - bottom.PositionPx().x, 0 + 8, 0 + 19, TweenType.Linear);
			bottom.AddTween(bottomMove);
			AddFade(bottom, alpha, 0, bottom.FrameCount() - 30, bottom.FrameCount());

			EffectGroup group = CreateGroup(startFrame, origin);
			group.GetChildren().Add(top);
			group.GetChildren().Add(bottom);
			group.FitToChildren();
			return group;
		}

		/// <summary>
		/// A 24-frame smokeD clip; mirrored and flip are passed separately.
		/// </summary>
		internal AnimatedEffect CreateWoodBurst(int startFrame, Vector2 origin, Vector2 position, bool mirrored, bool flip)
		{
			AnimatedEffect smoke = CreateAnimation("smokeD", "all", mirrored, startFrame, startFrame + 24, position, origin, flip);
			return smoke;
		}

		/// <summary>
		/// A solidWhite sprite at ScreenLayout.Origin, scaled 40 times, shown for length frames
		/// (default 1).
		/// </summary>
		internal ReadyGoSprite CreateFlash(int startFrame, int length = 1)
		{
			ReadyGoSprite flash = Instance().CreateReadyGo("solidWhite",false,startFrame,startFrame+length,ScreenLayout.Origin);
			flash.SetScale(new Vector2(40,40));
			return flash;
		}

		/// <summary>
		/// scale is multiplied by 4 before use, so the default of 1 draws the hit at 4x. The clip
		/// is 10 frames long, and mirrored is passed as both mirror and flip.
		/// </summary>
		internal AnimatedEffect CreateHit(int startFrame, Vector2 position, Vector2 origin, bool mirrored, double scale = 1)
		{
			AnimatedEffect hit = CreateAnimation("hit","all",mirrored,startFrame, startFrame + 10, position, origin,mirrored);
			scale = 4 * (float) scale;
			hit.SetScale(new Vector2((float) scale, (float) scale));
			return hit;
		}

		/// <summary>
		/// Sixteen timerC segments around one anchor. Each starts one frame after the previous
		/// segment and is turned 22 degrees further, so segment 15 sits at 330, or -330 when
		/// mirrored. The anchor is SlotGroup.AnchorPositions[1], or [0] when mirrored. The Timer
		/// sound is attached to the first segment at frame 0.
		/// </summary>
		internal EffectGroup CreateTimer(int startFrame,int endFrame,bool mirrored)
		{
			Vector2 position = SlotGroup.AnchorPositions[1];
			int direction = 1;
			if (mirrored)
			{
				position = SlotGroup.AnchorPositions[0];
				direction = -1;
			}
			EffectGroup group = CreateGroup(startFrame, Vector2.zero);
			for (int i = 0; i < 0 + 16; i++)
			{
				ReadyGoSprite segment = CreateReadyGo("timerC",false,startFrame+i,endFrame,position);
				segment.SetPivot(new Vector2(0,90));
				segment.SetRotation(22f*i*direction);
				group.GetChildren().Add(segment);
			}
			PlaySound(group.GetChildren()[0],0,Sounds.Timer);
			return group;
		}

		/// <summary>
		/// Mirror image of CreateTimer: the anchors and direction swap, the segments use sprite
		/// frame 1, and each sits 11 degrees past CreateTimer's angle, half a step between them.
		/// </summary>
		internal EffectGroup CreateTimerAlternate(int startFrame, int endFrame, bool mirrored)
		{
			Vector2 position = SlotGroup.AnchorPositions[0];
			int direction = -1;
			if (mirrored)
			{
				position = SlotGroup.AnchorPositions[1];
				direction = 1;
			}
			EffectGroup group = CreateGroup(startFrame, Vector2.zero);
			for (int i = 0; i < 0 + 16; i++)
			{
				ReadyGoSprite segment = CreateReadyGo("timerC",false,startFrame+i,endFrame,position);
				segment.GetRenderer().SetSprite(1);
				segment.SetPivot(new Vector2(0,90));
				segment.SetRotation(22f*i*direction+11f);
				group.GetChildren().Add(segment);
			}
			PlaySound(group.GetChildren()[0],0,Sounds.Timer);
			return group;
		}

		/// <summary>
		/// Adds a d tween that starts at 0.5 with change 0.07 over frames 0–50.
		/// </summary>
		internal ReadyGoSprite CreateWoodMag(int startFrame,int endFrame,Vector2 origin,Vector2 position,bool mirrored = false)
		{
			ReadyGoSprite mag = CreateReadyGo("woodMag",mirrored,startFrame,endFrame,position,false);
			TweenEffect shake = CreateTween(TweenProperty.d,0.5,0.07,0,50,TweenType.Linear);
			mag.AddTween(shake);
			return mag;
		}

		/// <summary>
		/// dropEnd is 32 frames after startFrame, and the log lives until dropEnd + 225, a total of
		/// 257 frames.
		/// </summary>
		internal ReadyGoSprite CreateLog(int startFrame, Vector2 origin, Vector2 position, bool mirrored = false, float speed = 10)
		{
			int dropEnd = 0 + 32 + startFrame;
			Vector2 start = position ;
			Vector2 exit = PortraitController.Mirror(new Vector2(0 + 1500, 0 + 0), mirrored);
			ReadyGoSprite log = CreateReadyGo("log_A",mirrored,startFrame,dropEnd+0+225,start);
			log.GetRenderer().SetSprite(0);
			// The scale is set to (0.667, 0) below; this H tween grows y from 0 by 0.65 during the
			// first 32 frames while the a tween runs.
			TweenEffect grow = CreateTween(TweenProperty.H,0,0.65f,0,dropEnd - startFrame,TweenType.Linear);
			// Runs from frame 156 (32 + 124) to 187 (32 + 155) and changes x by exit.x.
			TweenEffect slide = CreateTween(TweenProperty.e, start.x, exit.x, dropEnd - startFrame + 124, dropEnd - startFrame + 155, TweenType.Linear);
			TweenEffect shake = CreateTween(TweenProperty.a,0.8,0.1,0,dropEnd - startFrame,TweenType.Linear);
			log.AddTween(shake);
			log.SetScale(new Vector2(0.6666666f, 0));
			log.AddTween(grow);
			log.AddTween(slide);
			log.SetPivot(new Vector2(0,0+64));
			return log;
		}

		/// <summary>
		/// flip equals mirrored XOR facingRight, because !(!a ^ b) is a ^ b; unmirrored and facing
		/// right gives true. Both smoke clips run over 0–36 and the stand clip over 10–70.
		/// </summary>
		internal EffectGroup CreateTsubAppear(int startFrame, Vector2 origin, Vector2 position, bool mirrored = false, bool facingRight = true)
		{
			bool flip = !(!mirrored ^ facingRight);


			Vector2 smokePosition = PortraitController.MirroredOffset(position, origin, mirrored);
			AnimatedEffect smokeBack = CreateAnimation("smokeBack","all",mirrored,0,0+36,smokePosition);
			AnimatedEffect smokeFront = CreateAnimation("smokeFront","all",mirrored,0,0+36,smokePosition);

			// The stand sits (35,85) from the smoke, mirrored by !flip, and is added between the
			// back and front smoke layers.
			smokePosition = PortraitController.Mirror(new Vector2(0+35,0+85),!flip)+smokePosition;
			AnimatedEffect stand = CreateAnimation("tsubMain","stand",flip,10,0+70,smokePosition);

			EffectGroup group = groupPool.Take();
			group.Init(startFrame,origin);
			group.GetChildren().Add(smokeBack);
			group.GetChildren().Add(stand);
			group.GetChildren().Add(smokeFront);
			group.FitToChildren();
			return group;
		}

		/// <summary>
		/// Starts at x -200 and 500 less in y than the target, without smoke.
		/// </summary>
		internal EffectGroup CreateTsubJumpIn(int startFrame, Vector2 origin, Vector2 position, bool mirrored = false, bool facingRight = true, bool flag = false)
		{
			Vector2 start = new Vector2(-200,position.y-500);
			return CreateTsubJump(startFrame,origin,start,position,mirrored,facingRight,false);
		}

		/// <summary>
		/// Starts 432 less in x and 300 less in y than the target, with smoke.
		/// </summary>
		internal EffectGroup CreateTsubHop(int startFrame, Vector2 origin, Vector2 position, bool mirrored = false, bool facingRight = true)
		{
			Vector2 start = new Vector2(position.x - 432, position.y - 300);
			return CreateTsubJump(startFrame, origin, start, position, mirrored, facingRight,true);
		}

		/// <summary>
		/// The jump clip runs over frames 10–30. It moves from start to the peak, from + (109,23),
		/// over 0–5 with the Sling sound, then to approach, (26,16) short of the target, until the
		/// clip's end. The landing starts at jump.EndFrame() and lasts 10 frames at the target.
		/// </summary>
		internal EffectGroup CreateTsubJump(int startFrame, Vector2 origin, Vector2 from, Vector2 to,bool mirrored = false, bool facingRight = true,bool withSmoke = false)
		{
			bool flip = !(!mirrored^facingRight);

			Vector2 start = PortraitController.Mirror(from - origin, mirrored);
			Vector2 peak = PortraitController.MirroredOffset(from + new Vector2(109,23), origin, mirrored);
			Vector2 approach = PortraitController.Mirror(to - new Vector2(26,16) - origin, mirrored);
			Vector2 land = PortraitController.Mirror(to - origin, mirrored);
			int landingLength = 0 + 10;

			AnimatedEffect jump = CreateAnimation("tsubMain","jump",flip,10,30, start);
			AddMove(jump,start,peak,0,5,TweenType.Linear,TweenType.Linear,Sounds.Sling);
			AddMove(jump,peak,approach,5,jump.FrameCount());

			AnimatedEffect landing = CreateAnimation("tsubMain","jumpLanding",flip,jump.EndFrame(),jump.EndFrame()+landingLength,land);

			EffectGroup group = groupPool.Take();
			group.Init(startFrame, origin);
			// With smoke, the jump is added between the back and front smoke, and a stand clip
			// fills the gap from landing end to smoke end when the smoke outlasts the landing.
			if (withSmoke)
			{
				Vector2 smokePosition = new Vector2(start.x-32,start.y-82);

				AnimatedEffect smokeBack = CreateAnimation("smokeBack", "all", mirrored, 0, 36, smokePosition);
				AnimatedEffect smokeFront = CreateAnimation("smokeFront", "all", mirrored, 0, 0 + 36, smokePosition);
				PlaySound(smokeFront,0,Sounds.Smack2);
				group.GetChildren().Add(smokeBack);
				group.GetChildren().Add(jump);
				group.GetChildren().Add(smokeFront);
				if (smokeBack.EndFrame() > landing.EndFrame())
				{
					AnimatedEffect stand = CreateAnimation("tsubMain", "stand", flip, landing.EndFrame(), smokeBack.EndFrame(), land);
					group.GetChildren().Add(stand);
				}
			}
			else
			{
				group.GetChildren().Add(jump);
			}
			group.GetChildren().Add(landing);
			group.FitToChildren();
			return group;		
		}

		/// <summary>
		/// One stand clip of length frames (default 70) inside a group. With shake, a d tween runs
		/// over its last 10 frames.
		/// </summary>
		internal Effect CreateTsubStand(int startFrame, Vector2 origin, Vector2 position, bool mirrored = false, bool facingRight = true, bool shake = false, int length = 0 + 70)
		{
			bool flip = !(!mirrored ^ facingRight);
			Vector2 standPosition = PortraitController.Mirror(position - origin, mirrored);

			AnimatedEffect stand = CreateAnimation("tsubMain", "stand", flip, 0, length, standPosition);
			stand.SetScale(Vector2.one);

			if (shake)
			{
				TweenEffect tween = CreateTween(TweenProperty.d, 0.5, 0.07f, length - 10, length, TweenType.Linear);
				stand.AddTween(tween);
			}
			EffectGroup group = groupPool.Take();
			group.Init(startFrame, origin);
			group.GetChildren().Add(stand);
			group.FitToChildren();
			return group;
		}

		internal Effect CreateTsubSlice(int startFrame, Vector2 origin, Vector2 position, bool mirrored = false, bool facingRight = true, bool withSlash = false)
		{
			// Here flip is !mirrored ^ facingRight, the opposite of the !(!mirrored ^ facingRight)
			// used elsewhere, and the clip below is built with !flip.
			bool flip = !mirrored^facingRight;

			// The path is chained: first = sliceStart + (-496,-16), second is 122 further in -x,
			// third 54 further, and end 40 further. The legs run over 5–22 (exponential), 22–34,
			// 34–42 and 42–66 of the 65-frame clip.
			Vector2 sliceStart = new Vector2(position.x-120,position.y-2);
			Vector2 first = sliceStart + new Vector2(-496,-16);
			Vector2 second = first + new Vector2(-122,12);
			Vector2 third = second + new Vector2(-54,4);
			Vector2 end = third + new Vector2(0-(0+40),0-0-0);

			AnimatedEffect slice = CreateAnimation("tsubMain", "slice", !flip, 0, 0 + 65, position, origin,mirrored);
			AddMove(slice,sliceStart,first, origin, mirrored, 0 + 0 + 5,0 + 0 + 22, TweenType.Exponential);
			AddMove(slice,first,second, origin,mirrored, 0 + 0 + 22,0 + 0 + 0 + 34);
			AddMove(slice,second,third, origin,mirrored, 0 + 0 + 34,0 + 0 + 0 + 42);
			AddMove(slice,third,end,origin,mirrored,0 + 0 + 0+42,0+0+0+0+0+66);
			// An a tween that starts at 5 with change 0.1 over frames 14–22.
			TweenEffect shake = CreateTween(TweenProperty.a,5,0.1,12 + 2,22,TweenType.Linear);
			slice.AddTween(shake);
			
			EffectGroup group = groupPool.Take();
			group.Init(startFrame, origin);
			if (withSlash)
			{
				Vector2 slashPosition = new Vector2(723,965);
				ReadyGoSprite slash = CreateReadyGo("slash",mirrored,14,32,slashPosition,origin,mirrored);
				// The slash is stretched to x 3000. Its y scale is keyed 0.2→0.4 over 0–9 and
				// 0.4→0.1 over 9–18; AddScale skips x because x never changes. A 30-frame slashB
				// trail starts on the same frame as the slash.
				slash.SetScale(new Vector2(3000,1.2f));
				
				AddScale(slash,new Vector2(slash.Scale().x,0.2f),new Vector2(slash.Scale().x,0.4f),0,0+9);
				AddScale(slash,new Vector2(slash.Scale().x,0.4f),new Vector2(slash.Scale().x,0.1f),0+9,0+9+9);
				PlaySound(slash,0,Sounds.Whoosh);

				group.GetChildren().Add(slash);

				AnimatedEffect slashTrail = CreateAnimation("slashB","all",mirrored,slash.StartFrame(),slash.StartFrame()+0+30,new Vector2(483,834),origin,mirrored);
				group.GetChildren().Add(slashTrail);
			}
			group.GetChildren().Add(slice);
			group.FitToChildren();
			return group;
		}

		/// <summary>
		/// The hit clip runs over 0–40 with an a tween over 15–20. With smoke, a smokeHit clip runs
		/// over 14–34, offset (250,150) from the body, and carries an L tween that plays Smack at
		/// its start.
		/// </summary>
		internal Effect CreateTsubHit(int startFrame, Vector2 origin, Vector2 position, bool mirrored = false, bool facingRight = true,bool withSmoke = false)
		{
			bool flip = !mirrored ^ facingRight;
			Vector2 body = PortraitController.Mirror(position - origin, mirrored);
			AnimatedEffect hit = CreateAnimation("tsubMain", "hit", flip, 0, 40, body);
			hit.SetScale(Vector2.one);


			TweenEffect shake = CreateTween(TweenProperty.a,50,0.1,0+0+0+15,20,TweenType.Linear);
			hit.AddTween(shake);

			EffectGroup group = groupPool.Take();
			group.Init(startFrame, origin);
			group.GetChildren().Add(hit);
			
			if (withSmoke)
			{
				Vector2 smokePosition = PortraitController.Mirror(new Vector2(250, 150),mirrored);
				smokePosition += body;
				int smokeStart = 14;
				AnimatedEffect smoke = CreateAnimation("smokeHit","all",mirrored,smokeStart,smokeStart+20,smokePosition);
				TweenEffect sound = Instance().CreateTween(TweenProperty.L,100,0.1,0,0+4,TweenType.Linear,Sounds.Smack);
				smoke.AddTween(sound);
				group.GetChildren().Add(smoke);
			}
			group.FitToChildren();
			return group;
		}

		/// <summary>
		/// An exit clip over 0–15 placed between two smoke layers over 4–40; Smack2 plays on the
		/// front smoke.
		/// </summary>
		internal EffectGroup CreateTsubExit(int startFrame, Vector2 origin, Vector2 position, bool mirrored = false, bool facingRight = true)
		{
			bool flip = !(!mirrored ^ facingRight);


			Vector2 body = PortraitController.Mirror(position - origin, mirrored);

			Vector2 smokePosition = PortraitController.MirroredOffset(position + new Vector2(20, -122), origin,mirrored);
			AnimatedEffect smokeBack = CreateAnimation("smokeBack", "all", mirrored, 4, 40, smokePosition);
			AnimatedEffect smokeFront = CreateAnimation("smokeFront", "all", mirrored, 4, 40, smokePosition);
			AnimatedEffect exit = CreateAnimation("tsubMain", "exit", flip, 0, 15, body);
			
			Instance().PlaySound(smokeFront,0,Sounds.Smack2);

			EffectGroup group = groupPool.Take();
			group.Init(startFrame, origin);
			group.GetChildren().Add(smokeBack);
			group.GetChildren().Add(exit);
			group.GetChildren().Add(smokeFront);
			group.FitToChildren();
			return group;
		}

		/// <summary>
		/// A pooled smokeC sprite playing grow for 26 frames at the caller's scale.
		/// </summary>
		internal Effect CreateSmokeGrow(int startFrame,Vector2 origin,Vector2 position,bool mirrored, Vector2 scale)
		{
			AnimatedSprite sprite = CreatePooledMovable("smokeC", mirrored);
			sprite.Play("grow");
			int length = 26;

			AnimatedEffect smoke = CreateAnimation(sprite, startFrame, startFrame + length, position);
			smoke.SetScale(scale);
			return smoke;
		}

		/// <summary>
		/// Adds four cubes to the caller's group, each lasting 30 frames from startFrame, and
		/// returns startFrame + 30 so the caller can chain the next step.
		/// </summary>
		internal int AddWoodCubes(int startFrame, Vector2 origin, Vector2 position, bool mirrored, EffectGroup group)
		{
			int endFrame = startFrame + 30;

			for (int i = 0; i < woodCubeOffsets.Length; i++)
			{
				ReadyGoSprite cube = Instance().CreateReadyGo("woodCube",mirrored, startFrame, endFrame, position + woodCubeOffsets[i][0], origin, mirrored);
				cube.GetRenderer().SetSprite(0);
				// Moves from the row's first offset to its last with linear x and CubicOut y. The
				// cube also turns between its two angles, plays Tap over frames 0–4 and fades over
				// its last 5 frames.
				AddMove(cube, position + woodCubeOffsets[i][0], position + woodCubeOffsets[i][2], origin, mirrored, 0, 30, TweenType.Linear, TweenType.CubicOut);
				AddRotation(cube, woodCubeRotations[i][0], woodCubeRotations[i][1], 0, cube.FrameCount(), mirrored);
				TweenEffect tap = Instance().CreateTween(TweenProperty.L, 100, 0.1, 0, 0 + 4, TweenType.Linear, Sounds.Tap);
				cube.AddTween(tap);
				AddFade(cube, 1, 0, cube.FrameCount() - 5, cube.FrameCount());
				group.GetChildren().Add(cube);
			}
			return endFrame;
		}

		/// <summary>
		/// start and change are both mirrored. The clip runs 84 frames and moves over 0–28 with
		/// QuadraticOutIn on both axes. The optional shakes run over 0–7 and 8–21.
		/// </summary>
		internal Effect CreatePengRyuken(int startFrame, Vector2 origin, Vector2 from, Vector2 to, bool mirrored,bool shake = false)
		{
			Vector2 start = PortraitController.Mirror(from - origin, mirrored);

			Vector2 change = PortraitController.Mirror(to - from, mirrored);


			AnimatedEffect ryuken = CreateAnimation("pengMain","ryuken", mirrored, 0, 84, start);
			TweenEffect xMove = CreateTween(TweenProperty.e, start.x, change.x, 0, 28,TweenType.QuadraticOutIn);
			TweenEffect yMove = CreateTween(TweenProperty.F, start.y, change.y, 0, 28, TweenType.QuadraticOutIn);
			ryuken.AddTween(xMove);
			ryuken.AddTween(yMove);

			if (shake)
			{
				TweenEffect firstShake = CreateTween(TweenProperty.d, 0.5,0.07f,0,7,TweenType.Linear);
				TweenEffect secondShake = CreateTween(TweenProperty.d, 0.5, 0.07f, 0+8, 0+21, TweenType.Linear);
				ryuken.AddTween(firstShake);
				ryuken.AddTween(secondShake);


			}

			// The scale starts at 2, and the g and H tweens shrink it to 1 over frames 64–84, a
			// change of 1 − 2 = -1.
			int startScale = 0 + 2;
			int endScale = 0 + 0 + 1;
			ryuken.SetScale(new Vector2(startScale,startScale));

			TweenEffect shrinkX = CreateTween(TweenProperty.g, startScale, endScale - startScale, 0 + 0 + 64, 0 + 84, TweenType.Linear);
			TweenEffect shrinkY = CreateTween(TweenProperty.H, startScale, endScale - startScale, 0 + 64, 0 + 84, TweenType.Linear);
			ryuken.AddTween(shrinkX);
			ryuken.AddTween(shrinkY);


			EffectGroup group = groupPool.Take();
			group.Init(startFrame, origin);
			group.GetChildren().Add(ryuken);
			group.FitToChildren();
			return group;
		}

		/// <summary>
		/// Same pattern as CreatePengRyuken, but 56 frames long, with a linear 12-frame move,
		/// shakes over 0–10 and 11–30, and no scale change.
		/// </summary>
		internal Effect CreatePengGeyser(int startFrame, Vector2 origin, Vector2 from, Vector2 to, bool mirrored, bool shake = false)
		{
			Vector2 start = PortraitController.Mirror(from - origin, mirrored);

			Vector2 change = PortraitController.Mirror(to - from, mirrored);


			AnimatedEffect geyser = CreateAnimation("pengMain", "powerGeyser", mirrored, 0, 56, start);
			TweenEffect xMove = CreateTween(TweenProperty.e, start.x, change.x, 0, 12, TweenType.Linear);
			TweenEffect yMove = CreateTween(TweenProperty.F, start.y, change.y, 0, 12, TweenType.Linear);
			geyser.AddTween(xMove);
			geyser.AddTween(yMove);

			if (shake)
			{
				TweenEffect firstShake = CreateTween(TweenProperty.d, 0.5, 0.07f, 0, 10, TweenType.Linear);
				TweenEffect secondShake = CreateTween(TweenProperty.d, 0.5, 0.07f, 0 + 11, 0 + 30, TweenType.Linear);
				geyser.AddTween(firstShake);
				geyser.AddTween(secondShake);


			}

			EffectGroup group = groupPool.Take();
			group.Init(startFrame, origin);
			group.GetChildren().Add(geyser);
			group.FitToChildren();
			return group;
		}

		/// <summary>
		/// An 80-frame clip; with shake, an a tween that starts at 60 runs over 0–60.
		/// </summary>
		internal Effect CreatePengGeyserEnd(int startFrame, Vector2 origin, Vector2 position, bool mirrored,bool shake = false)
		{
			Vector2 body = PortraitController.Mirror(position - origin, mirrored);

			AnimatedEffect geyserEnd = CreateAnimation("pengMain", "powerGeyserEnd", mirrored, 0, 80, body);
			if (shake)
			{
				TweenEffect tween = CreateTween(TweenProperty.a, 60, 0.1, 0, 60, TweenType.Linear);
				geyserEnd.AddTween(tween);
			}
			EffectGroup group = groupPool.Take();
			group.Init(startFrame, origin);
			group.GetChildren().Add(geyserEnd);
			group.FitToChildren();
			return group;
		}

		/// <summary>
		/// The stance and slide builders differ only in the animation they start on the pooled
		/// sprite before CreatePengDash wraps it.
		/// </summary>
		internal EffectGroup CreatePengStance(int startFrame, Vector2 origin, Vector2 position, bool mirrored = false, bool facingRight = true)
		{
			bool flip = !(!mirrored ^ facingRight);

			AnimatedSprite sprite = CreatePooledMovable("pengMain", flip);
			sprite.Play("stance");
			return CreatePengDash(sprite, startFrame, origin, position, mirrored,facingRight);
		}

		internal EffectGroup CreatePengSlide(int startFrame, Vector2 origin, Vector2 position, bool mirrored = false, bool facingRight = true)
		{
			bool flip = !(!mirrored ^ facingRight);

			AnimatedSprite sprite = CreatePooledMovable("pengMain", flip);
			sprite.Play("slide");
			return CreatePengDash(sprite, startFrame, origin, position, mirrored,facingRight);
		}

		/// <summary>
		/// Plays Bwoom at frame 0 and moves x from start to end over 0–30 with QuadraticOutIn.
		/// </summary>
		internal EffectGroup CreatePengDash(AnimatedSprite sprite, int startFrame, Vector2 origin, Vector2 position, bool mirrored = false, bool facingRight = true)
		{
			bool flip = !(!mirrored^facingRight);
			float distance = 500;


			// end is mirrored by !flip while start is mirrored by mirrored. start uses x =
			// -distance (-500) at end's y.
			Vector2 end = PortraitController.Mirror(position - origin, !flip);
			Vector2 start = PortraitController.Mirror(new Vector2(-distance, end.y) - origin, mirrored);
			AnimatedEffect dash = CreateAnimation(sprite, 0, 30, start);
			PlaySound(dash,0,Sounds.Bwoom);
			TweenEffect move = CreateTween(TweenProperty.e, start.x, end.x - start.x, 0, 30, TweenType.QuadraticOutIn);
			dash.AddTween(move);

			EffectGroup group = groupPool.Take();
			group.Init(startFrame, origin);
			group.GetChildren().Add(dash);
			group.FitToChildren();
			return group;
		}

		/// <summary>
		/// The attack clip lasts 96 frames and jumps between three positions 244, 284 and 384 along
		/// the facing, keyed at 0, 6 and 12.
		/// </summary>
		internal EffectGroup CreatePengAttack(int startFrame, Vector2 origin, Vector2 position, bool mirrored = false, bool facingRight = true)
		{
			bool flip = !(!mirrored ^ facingRight);

			AnimatedSprite sprite = CreatePooledMovable("pengMain", flip);
			sprite.Play("attack");
			// Each step is mirrored by !facingRight here, and then again by mirrored inside
			// MirroredOffset.
			Vector2 first = PortraitController.Mirror(new Vector2(244, 0), !facingRight);
			Vector2 second = PortraitController.Mirror(new Vector2(284, 0), !facingRight);
			Vector2 third = PortraitController.Mirror(new Vector2(384, 0), !facingRight);
			AnimatedEffect attack = CreateAnimation(sprite, 0, 96, first + position, origin, mirrored);
			SetPosition(attack,second + position,origin,mirrored,0+6);
			SetPosition(attack,third + position,origin,mirrored,0+12);

			TweenEffect shake = CreateTween(TweenProperty.B,50,0.1,0+21,0+35,TweenType.Linear,Sounds.Smack);
			attack.AddTween(shake);
			// A B shake with Smack runs over 21–35 and a b shake over FrameCount() − 36 to − 28.
			// The clip then fades over its last 16 frames.
			TweenEffect hitShake = CreateTween(TweenProperty.b,30,0.1,attack.FrameCount()-36,attack.FrameCount()-28,TweenType.Linear,Sounds.Smack);
			attack.AddTween(hitShake);
			AddFade(attack, 1, 0, attack.FrameCount() - 16, attack.FrameCount());

			// Two smokeD puffs at 0.8 scale play over frames 60–84, at -222 and +119 in x from the
			// third position, with the second one flipped the other way.
			AnimatedEffect leftSmoke = CreateAnimation("smokeD", "all", mirrored, 60, 0 + 60 + 24, position + third + new Vector2(0 + 0 - 222, 0 + 0 + 146), origin, mirrored);
			AnimatedEffect rightSmoke = CreateAnimation("smokeD", "all", !mirrored, leftSmoke.StartFrame(), leftSmoke.EndFrame(), position + third + new Vector2(119 - 0 + 0, 146 - 0 + 0), origin, mirrored);
			leftSmoke.SetScale(new Vector2(0.8f, 0.8f));
			rightSmoke.SetScale(leftSmoke.Scale());
			EffectGroup group = groupPool.Take();
			group.Init(startFrame, origin);
			group.GetChildren().Add(attack);
			group.GetChildren().Add(leftSmoke);
			group.GetChildren().Add(rightSmoke);
			group.FitToChildren();
			return group;
		}

		/// <summary>
		/// A 36-frame rip clip at the given scale, with a B tween from frame 26 to the end.
		/// </summary>
		internal EffectGroup CreatePengRip(int startFrame, Vector2 origin, Vector2 position, bool mirrored = false, double scale = 1)
		{
			Vector2 body = PortraitController.Mirror((position - origin), mirrored);

			AnimatedEffect rip = CreateAnimation("pengMain", "rip", mirrored, 0, 0 + 36, body);
			rip.SetScale(new Vector2((float) scale,(float) scale));
			TweenEffect shake = CreateTween(TweenProperty.B, 8, 0.1, 0 + 14 + 12, rip.FrameCount(), TweenType.Linear);
			rip.AddTween(shake);
			EffectGroup group = groupPool.Take();
			group.Init(startFrame, origin);
			group.GetChildren().Add(rip);
			group.FitToChildren();
			return group;
		}

		/// <summary>
		/// A 30-frame clip with a b shake over 0–12, plus two 12-frame smokeD puffs 238 to the left
		/// and 220 to the right of the body, with 113 added to y; the right puff is mirrored.
		/// </summary>
		internal EffectGroup CreatePengRipDone(int startFrame, Vector2 origin, Vector2 position, bool mirrored = false, double scale = 1)
		{
			Vector2 body = PortraitController.Mirror((position - origin), mirrored);

			AnimatedEffect ripDone = CreateAnimation("pengMain", "ripDone", mirrored, 0, 0 + 30, body);
			ripDone.SetScale(new Vector2((float)scale, (float)scale));
			TweenEffect shake = CreateTween(TweenProperty.b, 60, 0.1, 0 + 0, 0 + 12, TweenType.Linear);
			ripDone.AddTween(shake);
            
	        EffectGroup group = groupPool.Take();
	        group.Init(startFrame,origin);
	        group.GetChildren().Add(ripDone);

	        float smokeHeight = 113;
	        Vector2 leftSmokePosition = new Vector2(body.x-0-238,body.y+smokeHeight);
	        Vector2 rightSmokePosition = new Vector2(body.x+220,body.y+smokeHeight);

	        AnimatedEffect smoke = Instance().CreateAnimation("smokeD", "all", false, 0, 12, leftSmokePosition);
	        group.GetChildren().Add(smoke);
	        smoke = Instance().CreateAnimation("smokeD","all",true,0,12,rightSmokePosition);
	        group.GetChildren().Add(smoke);
	        group.FitToChildren();
	        return group;
		}

		/// <summary>
		/// Built outside a group, so origin, which is subtracted before mirroring, is added back to
		/// the pixel position afterwards. The clip is flipped by !mirrored and lasts 25 frames.
		/// </summary>
		internal AnimatedEffect CreatePengLookBack(int startFrame, Vector2 origin, Vector2 position, bool mirrored = false, double scale = 1)
		{
			Vector2 body = PortraitController.Mirror(position - origin, mirrored);

			AnimatedEffect lookBack = CreateAnimation("pengMain", "lookBack", !mirrored, startFrame, startFrame + 25, body);
			lookBack.SetPositionPx(lookBack.PositionPx()+origin);
			lookBack.SetScale(new Vector2((float) scale, (float) scale));

			return lookBack;
		}

		/// <summary>
		/// Jumps from position to (-200, position.y − 500) at speed 60.
		/// </summary>
		internal EffectGroup CreateRafaelStance(int startFrame, Vector2 origin, Vector2 position, bool mirrored = false, bool facingRight = true)
		{
			Vector2 exit = new Vector2(-200, position.y - 500);

			return CreatePengJumpUp(startFrame, 60, origin, position, exit, mirrored, facingRight);
		}

		internal EffectGroup CreatePengJumpUp(int startFrame, double speed, Vector2 origin, Vector2 from, Vector2 to, bool mirrored = false, bool facingRight = true, double scale = 1)
		{
			bool flip = !(!mirrored ^ facingRight);
			Vector2 start = PortraitController.Mirror(from - origin, mirrored);
			Vector2 end = PortraitController.Mirror(to - origin, mirrored);
			Vector2 change = end - start;
			// The duration is the straight-line distance divided by speed, rounded. A change of
			// (300,400) at speed 60 gives 500 / 60 = 8.33, so 8 frames; a zero distance gives a
			// zero-length jump.
			double distance = System.Math.Sqrt((change.x*change.x) + (change.y*change.y));
			int length = Convert.ToInt32(distance/speed);
			AnimatedEffect jump = CreateAnimation("pengMain","jumpUp", flip, 0, length, start);
			jump.SetScale(new Vector2((float) scale, (float) scale));
			TweenEffect xMove = CreateTween(TweenProperty.e,start.x,change.x,0,length,TweenType.Linear);
			TweenEffect yMove = CreateTween(TweenProperty.F,start.y,change.y,0,length,TweenType.QuadraticIn);
			TweenEffect spin = Instance().CreateTween(TweenProperty.I, 0.5,6, 0, length, TweenType.Linear);
			jump.AddTween(xMove);
			jump.AddTween(yMove);
			jump.AddTween(spin);
			PlaySound(jump, 0, Sounds.Bwoom);

			EffectGroup group = groupPool.Take();
			group.Init(startFrame, origin);
			group.GetChildren().Add(jump);
			group.FitToChildren();
			return group;
		}

		/// <summary>
		/// Chains three clips on each one's EndFrame(): appear over 0–18, enter over 18–24 and
		/// enter2 over 24–60.
		/// </summary>
		internal EffectGroup CreateLeonEntrance(int startFrame,Vector2 origin,Vector2 position,bool mirrored,bool withSmoke = false)
		{
			EffectGroup group = CreateGroup(startFrame, origin);
			
			AnimatedEffect appear = CreateLeonAppear(0, origin, position, mirrored);
			group.GetChildren().Add(appear);
			AnimatedEffect enter = CreateLeonEnter(appear.EndFrame(), origin, position, mirrored);
			group.GetChildren().Add(enter);
			AnimatedEffect enter2 = CreateLeonEnter2(enter.EndFrame(), origin, position, mirrored);
			group.GetChildren().Add(enter2);
			if (withSmoke)
			{
				// The wood burst starts 12 frames into enter2, at frame 36, offset (-528,192) from
				// position.
				AnimatedEffect smoke = CreateWoodBurst(enter2.StartFrame() + 12, origin, position + new Vector2(-528, 192), mirrored, mirrored);
				group.GetChildren().Add(smoke);
			}
			group.FitToChildren();
			return group;
		}

		internal AnimatedEffect CreateLeonAppear(int startFrame,Vector2 origin, Vector2 position, bool mirrored = false)
		{
			AnimatedEffect appear = CreateAnimation("leonMain", "appear", mirrored, startFrame, startFrame + 18, position, origin, mirrored);
			// An f tween from 0 with change 1 over the whole clip, eased Elastic; the Exit sound
			// plays at frame 0.
			appear.AddTween(CreateTween(TweenProperty.f, 0,1,0,appear.FrameCount(),TweenType.Elastic));
			PlaySound(appear,0,Sounds.Exit);
			return appear;
		}

		/// <summary>
		/// Offsets the body by -34 in x along the facing and -8 in y; direction is -1 when
		/// mirrored.
		/// </summary>
		internal AnimatedEffect CreateLeonEnter(int startFrame, Vector2 origin, Vector2 position, bool mirrored = false)
		{
			int direction = 1;
			if (mirrored)
			{
				direction = -1;
			}
			Vector2 body = PortraitController.Mirror(position - origin, mirrored);
			body = new Vector2(body.x+direction*-34, body.y-8);
			AnimatedEffect enter = CreateAnimation("leonMain", "enter", mirrored, startFrame, startFrame + 6, body);
			return enter;
		}

		internal AnimatedEffect CreateLeonEnter2(int startFrame, Vector2 origin, Vector2 position, bool mirrored)
		{
			int direction = 1;
			if (mirrored)
			{
				direction = -1;
			}
			Vector2 body = PortraitController.Mirror(position - origin, mirrored);
			// body already includes the -148, +12 shift. The E keys at frames 6 and 12 add
			// -148/+12 and -224/-2 on top of that shifted body, and an a tween runs over 12–24.
			body.x = body.x+direction*-148;
			body.y = body.y+12;
			AnimatedEffect enter = CreateAnimation("leonMain", "enter2", mirrored, startFrame, startFrame + 36, body);
			enter.AddTween(CreateTween(TweenProperty.E,body.x+direction*-148,body.y+12,6,7,TweenType.Linear));
			enter.AddTween(CreateTween(TweenProperty.E,body.x+direction*-224,body.y-2,12,13,TweenType.Linear));
			enter.AddTween(CreateTween(TweenProperty.a,1,0.1,0+0+12,24,TweenType.Linear));
			return enter;
		}

		/// <summary>
		/// The chop clip runs over 18–42, flipped opposite to mirrored.
		/// </summary>
		internal EffectGroup CreateLeonChop(int startFrame, Vector2 origin, Vector2 position, bool mirrored = false)
		{
			EffectGroup group = Instance().CreateGroup(startFrame, origin);
			AnimatedEffect slice = CreateLeonSlice(0, origin, position, mirrored);
			slice.AddTween(CreateTween(TweenProperty.a,10,0.1,0+0+12,24,TweenType.Linear));
			Vector2 chopPosition = PortraitController.Mirror(new Vector2(position.x+180,position.y+62) - origin, mirrored);
			AnimatedEffect chop = CreateAnimation("FireChopB","chop",!mirrored,18,42,chopPosition);
			// The OrbLoop and Flame sounds are attached to the slice, timed at the chop's start
			// frame.
			TweenEffect orbSound = Instance().CreateTween(TweenProperty.L,100,0.1,chop.StartFrame(),chop.StartFrame()+4,TweenType.Linear,Sounds.OrbLoop);
			slice.AddTween(orbSound);
			TweenEffect flameSound = Instance().CreateTween(TweenProperty.L,100,0.1,chop.StartFrame(),chop.StartFrame()+4,TweenType.Linear,Sounds.Flame);
			slice.AddTween(flameSound);
			group.GetChildren().Add(chop);
			group.GetChildren().Add(slice);
			// The stand clip follows from slice.EndFrame(), which is 68.
			group.GetChildren().Add(CreateLeonStand(slice.EndFrame(), origin, position, mirrored));
			group.FitToChildren();
			return group;
		}

		/// <summary>
		/// A 68-frame clip whose position jumps at frames 0, 6, 12, 18, 24, 30 and 36 through
		/// one-frame E keys. The x offsets are multiplied by direction, so mirroring reverses them.
		/// </summary>
		internal AnimatedEffect CreateLeonSlice(int startFrame, Vector2 origin, Vector2 position, bool mirrored = false)
		{
			int direction = 1;

			if (mirrored)
			{
				direction = -1;
			}
			Vector2 body = PortraitController.Mirror(position - origin, mirrored);
			AnimatedEffect slice = CreateAnimation("leonMain", "slice", mirrored, startFrame, startFrame + 68, body);
			slice.AddTween(CreateTween(TweenProperty.E,body.x,body.y,0,1,TweenType.Linear));
			slice.AddTween(CreateTween(TweenProperty.E,body.x+direction*-12,body.y-4,6,7,TweenType.Linear));
			slice.AddTween(CreateTween(TweenProperty.E,body.x+direction*308, body.y+4, 12, 13,TweenType.Linear));
			slice.AddTween(CreateTween(TweenProperty.E,body.x+direction*60,body.y+4,18,19,TweenType.Linear));
			slice.AddTween(CreateTween(TweenProperty.E,body.x+direction*44,body.y+10,24,25,TweenType.Linear));
			slice.AddTween(CreateTween(TweenProperty.E,body.x+direction*192,body.y+10,30,31,TweenType.Linear));
			slice.AddTween(CreateTween(TweenProperty.E,body.x+direction*254,body.y+10,36,37,TweenType.Linear));
			return slice;
		}

		/// <summary>
		/// Groups a 60-frame slice scaled 1.1, with E keys at 0, 20 and 25, together with three
		/// fire chops and two slash trails. The front and top chops are turned 180 and the front
		/// slash -180.
		/// </summary>
		internal EffectGroup CreateLeonFireSlice(int startFrame, Vector2 origin, Vector2 position, bool mirrored = false)
		{
			EffectGroup group = CreateGroup(startFrame, origin);
			int direction = 1;
			if (mirrored)
			{
				direction = -1;
			}

			Vector2 body = PortraitController.Mirror(position - origin, mirrored);
			Vector2 chopPosition = PortraitController.Mirror(new Vector2(position.x+584,position.y+193) - origin, mirrored);
			Vector2 backChopPosition = PortraitController.Mirror(new Vector2(position.x+184,position.y+148) - origin, mirrored);
			Vector2 topChopPosition = PortraitController.Mirror(new Vector2(position.x+234,position.y+276) - origin, mirrored);

			AnimatedEffect slice = CreateAnimation("leonMainB","slice",mirrored,0, 0+60,body);
			slice.SetScale(new Vector2(1.1f,1.1f));
			slice.AddTween(CreateTween(TweenProperty.E,body.x+direction*-18,body.y+1,0,1,TweenType.Linear));
			slice.AddTween(CreateTween(TweenProperty.E,body.x+direction*182,body.y+1,20, 21,TweenType.Linear));
			slice.AddTween(CreateTween(TweenProperty.E,body.x+direction*96,body.y+1,25,26,TweenType.Linear));

			AnimatedEffect chop = Instance().CreateAnimation("FireChop","chop", mirrored, 24, 44, chopPosition);
			chop.SetScale(new Vector2(1.5f, 1.5f));
			chop.SetRotation(180);
			PlaySound(chop, 0, Sounds.FlameBurst);

			AnimatedEffect backChop = Instance().CreateAnimation("FireChopB","chop", mirrored, 12, 48, backChopPosition);
			// CreateFullAnimation takes its length from the clip, and both slashes start 3 frames
			// after the chop, at frame 27.
			AnimatedEffect backSlash = Instance().CreateFullAnimation("slashBFire","all",!mirrored, chop.StartFrame()+3, new Vector2(1038, 652), origin, mirrored,0.9f);
			backSlash.SetScale(new Vector2(2, 2));
			AnimatedEffect frontSlash = Instance().CreateFullAnimation("slashBFire","all",mirrored, chop.StartFrame()+3, new Vector2(1156, 1072), origin, mirrored,0.9f);
			frontSlash.SetRotation(-180);

			group.GetChildren().Add(backChop);
			group.GetChildren().Add(frontSlash);
			group.GetChildren().Add(backSlash);
			group.GetChildren().Add(chop);
			group.GetChildren().Add(slice);

			AnimatedEffect topChop = Instance().CreateAnimation("FireChopB","chop", mirrored, 24, 60, topChopPosition);
			topChop.SetScale(new Vector2(1.2f, 1.2f));
			topChop.SetRotation(180);

			group.GetChildren().Add(topChop);
			
			group.FitToChildren();
			return group;
		}

		/// <summary>
		/// A 36-frame stand clip keyed at frames 0, 6 and 12 with x offsets of 291, 193 and 30
		/// along the facing.
		/// </summary>
		internal AnimatedEffect CreateLeonStand(int startFrame, Vector2 origin, Vector2 position, bool mirrored = false)
		{
			int direction = 1;
			if (mirrored)
			{
				direction = -1;
			}
			Vector2 body = PortraitController.Mirror(position - origin, mirrored);
			AnimatedEffect stand = CreateAnimation("leonMain", "stand", mirrored, startFrame, startFrame + 36, body);
			stand.AddTween(CreateTween(TweenProperty.E,body.x+direction*291,body.y+9,0,1,TweenType.Linear));
			stand.AddTween(CreateTween(TweenProperty.E,body.x+direction*193,body.y+6,6,7,TweenType.Linear));
			stand.AddTween(CreateTween(TweenProperty.E,body.x+direction*30,body.y-6,12,13,TweenType.Linear));
			return stand;
		}

		/// <summary>
		/// Returns a bare pooled sprite rather than an effect, so Release cannot take it back.
		/// </summary>
		internal AnimatedSprite CreateLeonIdle(Vector2 origin,Vector2 position,bool mirrored = false)
		{
			int direction = 1;
			if (mirrored)
			{
				direction = -1;
			}
			// Created unflipped, then flipped by mirrored and placed 30 along the facing with 6
			// subtracted from y.
			AnimatedSprite sprite = Instance().CreatePooledMovable("leonMain", false);
			sprite.Play("idle");
			sprite.FlipX(mirrored);
			Vector2 offset = PortraitController.Mirror(position - origin, mirrored);
			offset.x = offset.x+direction*30;
			offset.y = offset.y-6;
			sprite.SetPosition(offset);
			return sprite;
		}

		/// <summary>
		/// Uses the same (-23,-29) offset along the facing as CreateLeonBurnFinish and the last key
		/// of CreateLeonStab.
		/// </summary>
		internal AnimatedSprite CreateLeonBurn(Vector2 origin, Vector2 position, bool mirrored = false)
		{
			int direction = 1;
			if (mirrored)
			{
				direction = -1;
			}
			AnimatedSprite sprite = Instance().CreatePooledMovable("leonMainC", false);
			sprite.Play("burn");
			sprite.FlipX(mirrored);
			Vector2 offset = PortraitController.Mirror(position - origin, mirrored);
			offset.x = offset.x+direction*-23;
			offset.y = offset.y-29;
			sprite.SetPosition(offset);
			return sprite;
		}

		/// <summary>
		/// A 60-frame clip that fades over its last 15 frames.
		/// </summary>
		internal AnimatedEffect CreateLeonBurnFinish(Vector2 origin, Vector2 position, bool mirrored = false)
		{
			int direction = 1;
			if (mirrored)
			{
				direction = -1;
			}
			Vector2 offset = PortraitController.Mirror(position - origin, mirrored);
			offset.x = offset.x+direction*-23;
			offset.y = offset.y-29;
			AnimatedEffect finish = Instance().CreateAnimation("leonMainC", "burnFinish", mirrored, 0, 60, offset);
			AddFade(finish,1,0,finish.FrameCount()-15,finish.FrameCount());

			return finish;
		}

		/// <summary>
		/// A 44-frame stab with E keys at frames 0, 4, 8, 12 and 32, ending at (-23,-29) from the
		/// body, where CreateLeonBurn places its sprite.
		/// </summary>
		internal AnimatedEffect CreateLeonStab(int startFrame, Vector2 origin, Vector2 position, bool mirrored = false)
		{
			int direction = 1;
			if (mirrored)
			{
				direction = -1;
			}
			Vector2 body = PortraitController.Mirror(position - origin, mirrored);
			AnimatedEffect stab = CreateAnimation("leonMainC", "stab", mirrored, startFrame, startFrame + 44, body);
			stab.AddTween(CreateTween(TweenProperty.E,body.x+direction*60,body.y,0,1,TweenType.Linear));
			stab.AddTween(CreateTween(TweenProperty.E,body.x+direction*59,body.y+48,4,5,TweenType.Linear));
			stab.AddTween(CreateTween(TweenProperty.E,body.x+direction*258,body.y-23,8,9,TweenType.Linear));
			stab.AddTween(CreateTween(TweenProperty.E,body.x+direction*214,body.y-29,12,13,TweenType.Linear));
			stab.AddTween(CreateTween(TweenProperty.E,body.x+direction*-23,body.y-29,32,33,TweenType.Linear));
			return stab;
		}

		/// <summary>
		/// A loop at the fixed point (548,947), placed through origin and mirrored.
		/// </summary>
		internal LoopingEffect CreateLeonSword(int startFrame, int endFrame, Vector2 origin, bool mirrored)
		{
			return Instance().CreateLoop("leonSword", "stay", mirrored,startFrame,endFrame, new Vector2(548,947),origin,mirrored);
		}
		/// <summary>
		/// A solidYellow sprite at half alpha, stretched to (864,1936).
		/// </summary>
		internal ReadyGoSprite CreateYellowFlash(int startFrame, int endFrame, Vector2 origin, bool mirrored)
		{
			Vector2 position = new Vector2(624, 588);
			ReadyGoSprite flash = Instance().CreateReadyGo("solidYellow", false, startFrame, endFrame, position, origin, mirrored);
			flash.SetAlpha(0.5f);
			flash.SetScale(new Vector2(864, 1936) );
			return flash;
		}
		/// <summary>
		/// Each of the seven lights grows in y from 0.4 below its scale back up to that scale over
		/// frames 0–12.
		/// </summary>
		internal EffectGroup CreateLightsGrow(int startFrame, int endFrame, Vector2 origin, bool mirrored)
		{
			EffectGroup group = CreateLights(startFrame,endFrame,origin,false,mirrored);
			for (int i = 0; i < group.GetChildren().Count; i++)
			{
				Effect light = group.GetChildren()[i];
				AddScale(light, new Vector2(light.Scale().x, light.Scale().y-0.4f), light.Scale(), 0, 0+12);
			}
			return group;
		}

		/// <summary>
		/// The fire loops are scaled 1.5 and placed through origin and mirrored.
		/// </summary>
		internal LoopingEffect CreateFireBack(int startFrame, int endFrame, Vector2 position, Vector2 origin, bool mirrored)
		{
			LoopingEffect fire = Instance().CreateLoop("fire", "back", mirrored, startFrame, endFrame, position, origin, mirrored);
			fire.SetScale(new Vector2(1.5f, 1.5f));

			return fire;
		}

		internal LoopingEffect CreateFireFront(int startFrame, int endFrame, Vector2 position, Vector2 origin, bool mirrored)
		{
			LoopingEffect fire = Instance().CreateLoop("fire", "front", mirrored, startFrame, endFrame, position, origin, mirrored);
			fire.SetScale(new Vector2(1.5f, 1.5f));

			return fire;
		}

		/// <summary>
		/// A fixed position of (636,958), scaled 2.5 and drawn at half alpha.
		/// </summary>
		internal LoopingEffect CreateFireBottomLarge(int startFrame, int endFrame, Vector2 origin, bool mirrored)
		{
			Vector2 position = new Vector2(636,958);
			LoopingEffect fire = CreateFireBottom(startFrame, endFrame, position, origin,mirrored);
			fire.SetScale(new Vector2(2.5f, 2.5f));
			fire.SetAlpha(0.5f);
			return fire;
		}

		internal LoopingEffect CreateFireBottom(int startFrame, int endFrame, Vector2 position, Vector2 origin, bool mirrored)
		{
			LoopingEffect fire = Instance().CreateLoop("fireBottom", "all", mirrored, startFrame, endFrame, position, origin, mirrored);


			return fire;
		}

		/// <summary>
		/// The boardBurn sprite at the fixed point (616,562).
		/// </summary>
		internal ReadyGoSprite CreateBoardBurn(int startFrame, int endFrame, Vector2 origin, bool mirrored)
		{
			Vector2 position = new Vector2(616, 562);
			ReadyGoSprite burn = Instance().CreateReadyGo("boardBurn", mirrored,startFrame,endFrame, position, origin, mirrored);
		
			return burn;
		}

		/// <summary>
		/// A 24-frame clip with the Sling sound at frame 0.
		/// </summary>
		internal AnimatedEffect CreateRafaelJumpIn(int startFrame,Vector2 origin,Vector2 position,bool mirrored = false)
		{
			Vector2 target = PortraitController.Mirror(position-origin,mirrored);
			// start sits at x -124, with 4 added to the target's y. The peak is (151,-40) from
			// start, mirrored. The move to the peak runs over 0–6 with exponential y, and the drop
			// to the target over 7–12 with QuadraticIn y.
			Vector2 start = PortraitController.MirroredOffset(new Vector2(-124,position.y+4),origin,mirrored);
			Vector2 peak = PortraitController.Mirror(new Vector2(151,-40),mirrored)+start;
			int length = 24;
			AnimatedEffect jump = CreateAnimation("rafaelMain","JumpIn",mirrored,startFrame,startFrame+length,target);
			AddMove(jump,start,peak,0,6,TweenType.Linear,TweenType.Exponential);
			AddMove(jump,peak,target,7,12,TweenType.Linear,TweenType.QuadraticIn);
			PlaySound(jump, 0, Sounds.Sling);
			return jump;
		}

		/// <summary>
		/// The reverse path over 17 frames: the body holds until frame 6, moves to the peak over
		/// 6–12, then to the jump-in start point over 13–17. The clip is flipped by !mirrored.
		/// </summary>
		internal AnimatedEffect CreateRafaelJumpOut(int startFrame,Vector2 origin,Vector2 position,bool mirrored = false)
		{
			Vector2 body = PortraitController.Mirror(position-origin,mirrored);
			Vector2 exit = PortraitController.MirroredOffset(new Vector2(-124,position.y+4),origin,mirrored);
			Vector2 peak = PortraitController.Mirror(new Vector2(151, -40), mirrored)+exit;
			int length = 17;
			AnimatedEffect jump = CreateAnimation("rafaelMain", "JumpOut", !mirrored, startFrame, startFrame + length, body);
			AddMove(jump,body,peak,6,12,TweenType.Linear,TweenType.Exponential);
			AddMove(jump,peak,exit,13,17,TweenType.Linear,TweenType.QuadraticIn);
			return jump;
		}

		/// <summary>
		/// A loop over the caller's frames using the ALoop sprite; the sprite goes back to the pool
		/// together with the loop.
		/// </summary>
		internal LoopingEffect CreateRafaelALoop(int startFrame,int endFrame,Vector2 origin,Vector2 position,bool mirrored = false)
		{
			AnimatedSprite sprite = CreateRafaelALoopSprite(mirrored);
			Vector2 body = PortraitController.Mirror(position-origin,mirrored);
			LoopingEffect loop = CreateLoop(sprite,startFrame,endFrame,body);
			return loop;
		}

		/// <summary>
		/// The C and D variants below follow the same sprite and loop pattern, differing only in
		/// the animation played.
		/// </summary>
		internal AnimatedSprite CreateRafaelALoopSprite(bool mirrored)
		{
			AnimatedSprite sprite = Instance().CreatePooledMovable("rafaelMain", mirrored);
			sprite.Play("ALoop");
			return sprite;
		}

		internal AnimatedEffect CreateRafaelABegin(int startFrame, Vector2 origin, Vector2 position, bool mirrored = false)
		{
			Vector2 body = PortraitController.Mirror(position - origin, mirrored);
			int length = 12;
			AnimatedEffect begin = CreateAnimation("rafaelMain", "ABegin", mirrored, startFrame, startFrame + length, body);
			return begin;
		}

		/// <summary>
		/// Eight CreateNoteA notes, each 41 frames long, starting at 0, 10, 21, 21, 31, 31, 42 and
		/// 52. Each note moves by its offset and then by its drift.
		/// </summary>
		internal EffectGroup CreateGreenEighthCombo(int startFrame, Vector2 origin, Vector2 position, bool mirrored = false)
		{
			EffectGroup group = CreateGroup(startFrame, origin);

			AnimatedEffect greenEighth = CreateNoteA("greenEighth", 0, 41, position, new Vector2(60,-124), new Vector2(2, -296), origin, mirrored);
			group.GetChildren().Add(greenEighth);

			AnimatedEffect yellowEighth = CreateNoteA("yellowEighth", 10, 52, position, new Vector2(-42, -166), new Vector2(26, -292), origin, mirrored);
			group.GetChildren().Add(yellowEighth);

			AnimatedEffect blueHalf = CreateNoteA("blueHalf", 21, 62, position, new Vector2(60, -124), new Vector2(2, -322), origin, mirrored);
			group.GetChildren().Add(blueHalf);

			AnimatedEffect yellowBeam = CreateNoteA("yellowBeam", 21, 62, position, new Vector2(-88, -114), new Vector2(24, -330), origin, mirrored);
			group.GetChildren().Add(yellowBeam);
			
			AnimatedEffect greenBeam = CreateNoteA("greenBeam", 31, 72, position, new Vector2(-42, -166), new Vector2(26, -290), origin, mirrored);
			group.GetChildren().Add(greenBeam);

			AnimatedEffect redBeam = CreateNoteA("redBeam", 31, 72, position, new Vector2(26, -118), new Vector2(-8, -326), origin, mirrored);
			group.GetChildren().Add(redBeam);

			AnimatedEffect redHalf = CreateNoteA("redHalf", 42, 83, position, new Vector2(-88, -114), new Vector2(22, -330), origin, mirrored);
			group.GetChildren().Add(redHalf);

			AnimatedEffect greenHalf = CreateNoteA("greenHalf", 52, 93, position, new Vector2(26, -118), new Vector2(-8, -334), origin, mirrored);
			group.GetChildren().Add(greenHalf);

			group.FitToChildren();
			return group;
		}

		internal ReadyGoSprite CreateStave(int startFrame, bool mirrored)
		{
			Vector2 position = new Vector2(190,208);
			if (mirrored)
			{
				// Mirroring sets x to 1920 − 190 = 1730.
				position = new Vector2(1920-position.x,position.y);
			}

			ReadyGoSprite stave = Instance().CreateReadyGo("stave2", mirrored, startFrame, startFrame + 56, position);
			// The 56-frame stave fades in over 0–5, and its uniform scale pulses 1→1.1→1 over 0–5
			// and again over 29–35.
			Instance().AddFade(stave, 0, 1, 0, 5);
			Instance().AddScale(stave, 1, 1.1f, 0, 2);
			Instance().AddScale(stave, 1.1f, 1, 2, 5);

			Instance().AddScale(stave, 1, 1.1f, 29, 29 + 2);
			Instance().AddScale(stave, 1.1f, 1, 29+2, 35);
			return stave;
		}

		internal SpriteFrameEffect CreateStavePulse(int startFrame,int endFrame,bool mirrored)
		{
			Vector2 position = new Vector2(190, 208);
			if (mirrored)
			{
				position = new Vector2(1920 - position.x, position.y);
			}
			int loopLength = 56;
			// Keeps only whole 56-frame loops: start 10 and end 130 give 120 / 56 = 2 loops, so
			// the effect ends at 122. A span shorter than 56 ends at startFrame. The scale pulses
			// at 0–6 and 24–30.
			int loopEnd = (endFrame-startFrame)/loopLength * loopLength + startFrame;
			SpriteFrameEffect stave = Instance().CreateSpriteFrame("stave2", 0, mirrored, startFrame, loopEnd, position, Vector2.zero, false, loopLength);
			Instance().AddScale(stave, 1, 1.1f, 0, 2);
			Instance().AddScale(stave, 1.1f, 1, 2, 6);
			Instance().AddScale(stave, 1, 1.1f, 24, 26);
			Instance().AddScale(stave, 1.1f, 1, 26, 30);

			return stave;
		}

		/// <summary>
		/// Uses the same loop trimming as CreateStavePulse, then fades 1→0 and scales 1→1.4 over
		/// frames 0–30.
		/// </summary>
		internal SpriteFrameEffect CreateStaveFade(int startFrame, int endFrame, bool mirrored)
		{
			Vector2 position = new Vector2(190, 208);
			if (mirrored)
			{
				position = new Vector2(1920 - position.x, position.y);
			}
			int loopLength = 56;
			int loopEnd = (endFrame - startFrame) / loopLength* loopLength + startFrame;
			SpriteFrameEffect stave = Instance().CreateSpriteFrame("stave2", 0, mirrored, startFrame, loopEnd, position, Vector2.zero, false, loopLength);
			Instance().AddFade(stave, 1, 0, 0, 30);
			Instance().AddScale(stave, 1, 1.4f, 0, 30);

			return stave;
		}

		/// <summary>
		/// The A and B variants differ only in the sprite sheet that CreateNote loads.
		/// </summary>
		internal AnimatedEffect CreateNoteA(string animation, int startFrame, int endFrame, Vector2 position, Vector2 offset, Vector2 drift,Vector2 origin,bool mirrored)
		{
			return CreateNote("noteA", animation, startFrame, endFrame, position, offset, drift, origin, mirrored);
		}

		internal AnimatedEffect CreateNoteB(string animation, int startFrame, int endFrame, Vector2 position, Vector2 offset, Vector2 drift, Vector2 origin, bool mirrored)
		{
			return CreateNote("noteB",animation,startFrame,endFrame,position,offset,drift,origin,mirrored);
		}

		/// <summary>
		/// from is mirrored, and to adds rise to from's y without mirroring; the note is drawn at
		/// 1.4 scale.
		/// </summary>
		internal AnimatedEffect CreateRisingNote(string animation, int startFrame, int length, Vector2 position, int rise, Vector2 origin, bool mirrored)
		{
			Vector2 from = PortraitController.MirroredOffset(position, origin, mirrored);
			Vector2 to = from+new Vector2(0,rise);
			AnimatedEffect note = CreateAnimation("noteB",animation,false,startFrame,startFrame+length,from);
			note.SetScale(new Vector2(1.4f,1.4f));
			AddMove(note,from,to,0,length);
			return note;
		}

		/// <summary>
		/// Three points are computed: from, middle = position + offset, and to = middle + drift,
		/// each passed through MirroredOffset.
		/// </summary>
		internal AnimatedEffect CreateNote(string spriteName, string animation, int startFrame, int endFrame, Vector2 position, Vector2 offset, Vector2 drift, Vector2 origin, bool mirrored)
		{
			Vector2 from = PortraitController.MirroredOffset(position, origin, mirrored);
			Vector2 middle = PortraitController.MirroredOffset(position+offset,origin,mirrored);
			Vector2 to = PortraitController.MirroredOffset(position + offset+drift, origin, mirrored);
			AnimatedEffect note = CreateAnimation(spriteName,animation,false,startFrame,endFrame,from);
			// A fade from 1 to 1 over frames 0–1 holds alpha at 1 at the start.
			AddFade(note,1,1,0,1);
			AddMove(note,from,middle,0,21,TweenType.Linear,TweenType.Exponential);
			// The move to middle runs over 0–21 with exponential y; this leg starts at 22, and the
			// note fades over its last 12 frames.
			AddMove(note,middle,to,22,note.FrameCount());
			AddFade(note, 1, 0, note.FrameCount() - 12, note.FrameCount());
			return note;
		}

		internal AnimatedEffect CreateRafaelAFinish(int startFrame,Vector2 origin,Vector2 position,bool mirrored = false)
		{
			Vector2 body = PortraitController.Mirror(position-origin,mirrored);
			int length = 36;
			AnimatedEffect finish = CreateAnimation("rafaelMain","AFinish",mirrored,startFrame,startFrame+length,body);
			return finish;
		}

		internal LoopingEffect CreateRafaelCLoop(int startFrame, int endFrame, Vector2 origin, Vector2 position, bool mirrored = false)
		{
			AnimatedSprite sprite = CreateRafaelCLoopSprite(mirrored);
			Vector2 body = PortraitController.Mirror(position - origin, mirrored);
			LoopingEffect loop = CreateLoop(sprite, startFrame, endFrame, body);
			return loop;
		}
		internal AnimatedSprite CreateRafaelCLoopSprite(bool mirrored)
		{
			AnimatedSprite sprite = Instance().CreatePooledMovable("rafaelMain", mirrored);
			sprite.Play("CLoop");
			return sprite;
		}
		internal AnimatedEffect CreateRafaelCBegin(int startFrame,Vector2 origin, Vector2 position, bool mirrored = false)
		{
			Vector2 body = PortraitController.Mirror(position - origin, mirrored);
			int length = 6;
			AnimatedEffect begin = CreateAnimation("rafaelMain", "CBegin", mirrored, startFrame, startFrame + length, body);
			return begin;
		}

		internal AnimatedEffect CreateRafaelCFinish(int startFrame,Vector2 origin, Vector2 position, bool mirrored = false)
		{
			Vector2 body = PortraitController.Mirror(position - origin, mirrored);
			int length = 57;
			AnimatedEffect finish = CreateAnimation("rafaelMain", "CFinish", mirrored, startFrame, startFrame + length, body);
			return finish;
		}

		/// <summary>
		/// The clip is flipped by !mirrored and lasts 42 frames.
		/// </summary>
		internal AnimatedEffect CreateRafaelDFinish(int startFrame, Vector2 origin, Vector2 position, bool mirrored = false)
		{
			Vector2 body = PortraitController.Mirror(position - origin, mirrored);
			Vector2 hold = PortraitController.Mirror(new Vector2(65,-4)+position - origin, mirrored);
			int length = 42;
			AnimatedEffect finish = CreateAnimation("rafaelMain", "DFinish", !mirrored, startFrame, startFrame + length, body);

			// At frame 6, a one-frame E key moves the clip to hold, which is (65,-4) from the body
			// and mirrored.
			TweenEffect place = CreateTween(TweenProperty.E,hold.x,hold.y,6,7,TweenType.Linear);
			finish.AddTween(place);
			return finish;
		}

		/// <summary>
		/// Lights on the right side. Every light fades in from 0 to its own alpha and grows in y
		/// from 0.4 less over frames 0–22.
		/// </summary>
		internal EffectGroup CreateLightsFadeIn(int startFrame, int endFrame, Vector2 origin, bool mirrored)
		{
			EffectGroup group = CreateLights(startFrame,endFrame,origin,true,mirrored);
			for (int i = 0; i < group.GetChildren().Count; i++)
			{
				Effect light = group.GetChildren()[i];
				AddFade(light,0,light.Alpha(),0,22);
				AddScale(light, new Vector2(light.Scale().x, light.Scale().y - 0.4f), light.Scale(), 0, 22);
			}
			return group;
		}

		/// <summary>
		/// Every light fades out over the whole span.
		/// </summary>
		internal EffectGroup CreateLightsStretch(int startFrame, int endFrame, Vector2 origin, bool mirrored, bool rightSide)
		{
			EffectGroup group = CreateLights(startFrame, endFrame, origin, rightSide, mirrored);
			Effect light;
			int length = endFrame - startFrame;
			for (int i = 0; i < group.GetChildren().Count; i++)
			{
				light = group.GetChildren()[i];
				AddFade(light, light.Alpha(), 0, 0, length);
			}
			// Indexes 0–6 rely on CreateLights making exactly seven children. Each light stretches
			// in y to its own target between 2.5 and 3.
			light= group.GetChildren()[0];
			AddScale(light, light.Scale(), new Vector2(light.Scale().x, 2.7f), 0, 0+length);

			light = group.GetChildren()[1];
			AddScale(light,light.Scale(),new Vector2(light.Scale().x,3),0,0+length);
			light = group.GetChildren()[2];
			AddScale(light,light.Scale(),new Vector2(light.Scale().x,2.8f),0,0+length);
			light = group.GetChildren()[3];
			AddScale(light,light.Scale(),new Vector2(light.Scale().x,2.5f),0,0+length);
			light = group.GetChildren()[4];
			AddScale(light,light.Scale(),new Vector2(light.Scale().x,2.8f),0,0+length);
			light = group.GetChildren()[5];
			AddScale(light,light.Scale(),new Vector2(light.Scale().x,2.5f),0,0+length);
			light = group.GetChildren()[6];
			AddScale(light,light.Scale(),new Vector2(light.Scale().x,3),0,0+length);
			return group;
		}

		/// <summary>
		/// Sets pivot (0,200) and alpha 0.8; CreateLights overrides that alpha with 0.5.
		/// </summary>
		internal ReadyGoSprite CreateLight(int startFrame, int endFrame, Vector2 position, Vector2 origin, bool mirrored, Vector2 scale)
		{
			ReadyGoSprite light = Instance().CreateReadyGo("light", mirrored, startFrame, endFrame, position, origin, mirrored);
			light.SetScale(scale);
			light.SetPivot(new Vector2(0,200));
			light.SetAlpha(0.8f);
			return light;
		}

		/// <summary>
		/// Seven lights along a row that starts at x 472, or 1128 on the right side, at y 1050.
		/// Children run from 0 to length relative to the group.
		/// </summary>
		internal EffectGroup CreateLights(int startFrame, int endFrame, Vector2 origin, bool rightSide, bool mirrored)
		{
			EffectGroup group = CreateGroup(startFrame,origin);
			int length = endFrame - startFrame;
			ReadyGoSprite light;
			Vector2 basePosition = new Vector2(472,1050);
			if (rightSide)
			{
				basePosition = new Vector2(1128,1050);
			}
			// The inline fractions give the scales, for example (1,1), (0.5,0.8), (0.25,1.2) and
			// (1.25,1).
			light = CreateLight(0,length,basePosition+new Vector2(0+0,0+0),origin,mirrored,new Vector2(10/10f,10/10f));
			group.GetChildren().Add(light);
			light = CreateLight(0,length,basePosition+new Vector2(1+59,0),origin,mirrored,new Vector2(5/10f,8/10f));
			group.GetChildren().Add(light);
			light = CreateLight(0,length,basePosition+new Vector2(1+119,0),origin,mirrored,new Vector2(10/10f,12/10f));
			group.GetChildren().Add(light);
			light = CreateLight(0,length, basePosition + new Vector2(1+119, 0), origin, mirrored,new Vector2(25/100f, 12/10f));
			group.GetChildren().Add(light);
			light = CreateLight(0,length,basePosition+new Vector2(0+200,0),origin,mirrored,new Vector2(10/10f,10/10f));
			group.GetChildren().Add(light);
			light = CreateLight(0,length,basePosition+new Vector2(1+269,0),origin,mirrored,new Vector2(12.5f/10f,10/10f));
			group.GetChildren().Add(light);
			light = CreateLight(0,length,basePosition+new Vector2(1+310, 0), origin, mirrored, new Vector2(12.5f/10f, 10/10f));
			group.GetChildren().Add(light);

			// Every light is then set to alpha 0.5, replacing the 0.8 set by CreateLight.
			for (int i = 0; i < group.GetChildren().Count; i++)
			{
				group.GetChildren()[i].SetAlpha(0.5f);
			}
			group.FitToChildren();
			return group;
		}

		/// <summary>
		/// Starts at offset (24,-8), uses a framed loop length of 56, and adds 108 to y over frames
		/// 0–52.
		/// </summary>
		internal FramedEffect CreateParticleFloat(int startFrame,int endFrame,Vector2 position,Vector2 origin,bool mirrored)
		{
			Vector2 start = new Vector2(24,-8)+position;
			FramedEffect particle = Instance().CreateFramed("particleA", "float", mirrored, startFrame, endFrame, start, origin, mirrored, 56f);
			Instance().AddMove(particle, start, start + new Vector2(0, 0 + 108), origin, mirrored, 0, 52);
			return particle;
		}

		/// <summary>
		/// Two particleB loops at 0.8 speed, each rising from y 1012 to y 736 over frames 0–79.
		/// </summary>
		internal EffectGroup CreateParticleRise(int startFrame, Vector2 origin, bool mirrored)
		{
			EffectGroup group = CreateGroup(startFrame,origin);
			Vector2 firstStart = PortraitController.MirroredOffset(new Vector2(1350,1012),origin,mirrored);
			Vector2 firstEnd = PortraitController.MirroredOffset(new Vector2(1362,736),origin,mirrored);
			Vector2 secondStart = PortraitController.MirroredOffset(new Vector2(1196,1012),origin,mirrored);
			Vector2 secondEnd = PortraitController.MirroredOffset(new Vector2(1200,736),origin,mirrored);
			float speed = 0.8f;
			LoopingEffect first = CreateLoop("particleB","float", mirrored, 0, 79, firstStart, speed);
			int direction = 1;
			if (mirrored)
			{
				direction = -1;
			}
			// Turned 90 degrees, or -90 when mirrored. Each loop fades in over 0–26 and out over
			// 55–79.
			first.SetRotation(direction*90);
			AddMove(first,firstStart,firstEnd,0,79);
			AddFade(first, 0, first.Alpha(), 0, 0+26);
			AddFade(first, first.Alpha(), 0, 0+55, 0+79);
			group.GetChildren().Add(first);
			LoopingEffect second = CreateLoop("particleB","float", mirrored, 0, 79, secondStart, speed);
			second.SetRotation(direction * 90);
			AddMove(second, secondStart, secondEnd, 0, 79);
			AddFade(second, 0, second.Alpha(), 0, 0 + 26);
			AddFade(second, second.Alpha(), 0, 0 + 55, 0 + 79);
			group.GetChildren().Add(second);
			group.FitToChildren();
			return group;
		}

		internal LoopingEffect CreateRafaelDLoop(int startFrame, int endFrame, Vector2 origin, Vector2 position, bool mirrored = false)
		{
			AnimatedSprite sprite = CreateRafaelDLoopSprite(mirrored);
			Vector2 body = PortraitController.Mirror(position - origin, mirrored);
			LoopingEffect loop = CreateLoop(sprite, startFrame, endFrame, body);
			return loop;
		}
		internal AnimatedSprite CreateRafaelDLoopSprite(bool mirrored)
		{
			AnimatedSprite sprite = Instance().CreatePooledMovable("rafaelMain", mirrored);
			sprite.Play("DLoop");
			return sprite;
		}

		/// <summary>
		/// A 35-frame emblem.
		/// </summary>
		internal ReadyGoSprite CreateMagicEmblem(int startFrame,Vector2 origin,Vector2 position,bool mirrored = false)
		{
			ReadyGoSprite emblem = CreateReadyGo("magicEmblemB", mirrored, startFrame, startFrame+35, position, origin, mirrored);
			double startScale = 0.63;
			// The g and H tweens grow from 0.63 by 0.37 to 1, while f goes from 1 to 0 across the
			// whole span.
			emblem.AddTween(CreateTween(TweenProperty.g,startScale,1-startScale,0,emblem.EndFrame()-emblem.StartFrame(),TweenType.Linear));
			emblem.AddTween(CreateTween(TweenProperty.H,startScale,1-startScale,0,emblem.EndFrame()-emblem.StartFrame(),TweenType.Linear));
			emblem.AddTween(CreateTween(TweenProperty.f,1,-1,0,emblem.EndFrame()-emblem.StartFrame(),TweenType.Linear));

			return emblem;
		}

		/// <summary>
		/// 26 frames: scale grows 0.6→0.8 with QuadraticIn, and f goes from 1 to 0 starting at
		/// frame 6.
		/// </summary>
		internal ReadyGoSprite CreateEmblemPop(string spriteName,int startFrame,Vector2 origin,Vector2 position,bool mirrored = false)
		{
			ReadyGoSprite emblem = CreateReadyGo(spriteName, mirrored, startFrame, startFrame + 26, position, origin, mirrored);
			double startScale = 0.6;
			double endScale = 0.8;
			emblem.AddTween(CreateTween(TweenProperty.g,startScale,endScale-startScale,0,emblem.EndFrame()-emblem.StartFrame(),TweenType.QuadraticIn));
			emblem.AddTween(CreateTween(TweenProperty.H,startScale,endScale-startScale,0,emblem.EndFrame()-emblem.StartFrame(),TweenType.QuadraticIn));
			emblem.AddTween(CreateTween(TweenProperty.f,1,-1,0+0+6,emblem.EndFrame()-emblem.StartFrame(),TweenType.Linear));
			return emblem;
		}

		/// <summary>
		/// A 23-frame beam with pivot (0,200).
		/// </summary>
		internal ReadyGoSprite CreateLightBeam(int startFrame, Vector2 origin, Vector2 position, bool mirrored = false)
		{
			int length = 23;
			ReadyGoSprite beam = CreateReadyGo("light", mirrored, startFrame, startFrame+length, position,origin, mirrored);
			// The y scale starts at 0. H grows it by 2.5 over frames 10–23, and f falls from 1 to
			// 0 starting at frame 9.
			beam.SetScale(new Vector2(6,0));
			beam.SetPivot(new Vector2(0,200));
			beam.AddTween(CreateTween(TweenProperty.H,0,2.5,0+10,length,TweenType.Linear));
			beam.AddTween(CreateTween(TweenProperty.f,1,-1,0+9,length,TweenType.Linear));

			return beam;
		}

		internal AnimatedEffect CreateParticleA(int startFrame, Vector2 origin, Vector2 position, bool mirrored = false)
		{
			Vector2 body = PortraitController.Mirror(position-origin,mirrored);
			int cycle = 0 + 6;
			// Nine 6-frame cycles make 54 frames.
			AnimatedEffect particle = CreateAnimation("particleA","float", mirrored, startFrame, startFrame+9*cycle, body);
			return particle;
		}

		/// <summary>
		/// Lights on the left side.
		/// </summary>
		internal EffectGroup CreateLightsFlicker(int startFrame, int endFrame, Vector2 origin, bool mirrored)
		{
			EffectGroup group = CreateLights(startFrame, endFrame, origin, false, mirrored);
			for (int i = 0; i < group.GetChildren().Count; i++)
			{
				Effect light = group.GetChildren()[i];
				light.SetAlpha(0.6f);
				// Each light is set to alpha 0.6 and pinned to its scale at frame 0. It fades and
				// grows in over 0–12, then fades and shrinks to x 0 over its last 5 frames.
				SetScale(light, light.Scale(),0);
				AddFade(light,0,light.Alpha(),0,12);
				AddScale(light, new Vector2(light.Scale().x, light.Scale().y - 0.4f), light.Scale(), 0, 12);

				AddFade(light,light.Alpha(),0,light.FrameCount()-5,light.FrameCount());
				AddScale(light, light.Scale(), new Vector2(0, light.Scale().y), light.FrameCount() - 5, light.FrameCount());
			}
			return group;
		}

		internal ReadyGoSprite CreateBoardElectric(int startFrame, int endFrame, Vector2 origin, bool mirrored)
		{
			Vector2 position = new Vector2(1301,585);
			ReadyGoSprite board = Instance().CreateReadyGo("boardElectric2", mirrored, startFrame, endFrame, position, origin, mirrored);
			return board;
		}

		/// <summary>
		/// The short clip lasts 20 frames and the long clip 30, both flipped by !mirrored. The
		/// angle goes to SetAngle with mirrored, and the scale is applied uniformly.
		/// </summary>
		internal AnimatedEffect CreateElectricShort(Vector2 position,Vector2 origin, bool mirrored, int startFrame,float angle = 0,double scale = 1)
		{
			AnimatedEffect electric = CreateAnimation("electricity","short",!mirrored,startFrame,startFrame+20,position,origin,mirrored);
			electric.SetAngle(angle,mirrored);
			electric.SetScale(new Vector2((float) scale,(float) scale));
			return electric;
		}
		internal AnimatedEffect CreateElectricLong(Vector2 position, Vector2 origin,bool mirrored, int startFrame,float angle = 0,double scale=1)
		{
			AnimatedEffect electric = CreateAnimation("electricity","long",!mirrored,startFrame,startFrame+30,position,origin,mirrored);
			electric.SetAngle(angle,mirrored);
			electric.SetScale(new Vector2((float) scale,(float) scale));
			return electric;
		}

		/// <summary>
		/// An 11-frame clip where mirrored and flip are passed separately.
		/// </summary>
		internal AnimatedEffect CreateElectric2(bool mirrored, Vector2 position, Vector2 origin,bool flip, int startFrame,float angle = 0,double scale = 1)
		{
			AnimatedEffect electric = CreateAnimation("electricity2","all",mirrored,startFrame,startFrame+11,position,origin,flip);
			electric.SetAngle(angle,mirrored);
			electric.SetScale(new Vector2((float) scale,(float)scale));
			return electric;
		}

		/// <summary>
		/// A 60-frame wave flipped by !flip.
		/// </summary>
		internal AnimatedEffect CreateWaterWave(Vector2 position, Vector2 origin, bool mirrored, int startFrame, bool flip)
		{
			AnimatedEffect wave = Instance().CreateAnimation("waterWave", "all", !flip, startFrame, startFrame + 60, position, origin, mirrored);
			return wave;
		}

		/// <summary>
		/// 28 frames at alpha 0.8, moving from from to to over the whole span.
		/// </summary>
		internal ReadyGoSprite CreateWaterDrop(Vector2 from, Vector2 to, Vector2 origin, bool mirrored, int startFrame,bool flip)
		{
			ReadyGoSprite drop = Instance().CreateReadyGo("waterBa",flip,startFrame,startFrame+28,from,origin,mirrored);
			drop.SetAlpha(0.8f);

			AddMove(drop,from,to,origin,mirrored,0,drop.FrameCount());
			return drop;
		}

		/// <summary>
		/// 78 frames: the sprite moves to middle over 0–62, then to to while fading out.
		/// </summary>
		internal ReadyGoSprite CreateCement(Vector2 from, Vector2 middle,Vector2 to,Vector2 origin, bool mirrored,  int startFrame,bool flip)
		{
			ReadyGoSprite cement = Instance().CreateReadyGo("cementA",flip,startFrame,startFrame+78,from,origin,mirrored);
			AddMove(cement, from, middle, origin,mirrored, 0, 62);
			AddMove(cement,middle,to,origin,mirrored,62,cement.FrameCount());
			AddFade(cement,1,0,62,cement.FrameCount());
			return cement;
		}

		/// <summary>
		/// A 24-frame start puff with the Puff sound.
		/// </summary>
		internal EffectGroup CreateSmokeTool(Vector2 position, Vector2 origin, bool flag, int startFrame, bool mirrored)
		{
			EffectGroup group = CreateGroup(startFrame, origin);
			AnimatedEffect start = CreateAnimation("smokeC", "smokeToolStart", mirrored, 0, 24, position, origin, mirrored);
			group.GetChildren().Add(start);
			PlaySound(start, 0, Sounds.Puff);
			// A 90-frame smokeTool loop starts where the puff ends and fades over its last 11
			// frames.
			LoopingEffect tool = CreateLoop("smokeTool", "all", mirrored, start.EndFrame(), start.EndFrame() + 90, position, origin, mirrored);
			AddFade(tool, 1, 0, tool.FrameCount() - 11, tool.FrameCount());
			group.GetChildren().Add(tool);
			group.FitToChildren();
			return group;
		}

		/// <summary>
		/// Four tiles, each using the grid's tileFrame and a framed loop length of 32.
		/// </summary>
		internal EffectGroup CreateBlockTiles(GridBase grid, Vector2 position, Vector2 origin, bool flag, int startFrame, bool mirrored)
		{
			EffectGroup group = CreateGroup(startFrame, origin);
			int delay = 24;
			// Every tile lives until frame 114 (24 + 90), and the tiles start at 30, 34, 48 and
			// 56.
			int endFrame = delay + 90;
			int spreadX = 150;
			int riseY = -90;
			int half = 14;

			Vector2 firstStart = position + new Vector2(150, 0);
			FramedEffect first = CreateFramed("blockTiles", grid.tileFrame, false, delay + 6, endFrame, firstStart, origin, mirrored, 32f);
			// Each tile arcs 150 outward while 90 is subtracted from y over 14 frames, then goes
			// another 150 outward to 90 added to y from its start over the next 14 frames. The
			// second and third tiles go toward -x, the others toward +x.
			AddMove(first, firstStart, firstStart + new Vector2(spreadX, riseY), origin, mirrored, 0, half, TweenType.Linear, TweenType.Exponential);
			AddMove(first, firstStart + new Vector2(spreadX, riseY), firstStart + new Vector2(2 * spreadX, -riseY), origin, mirrored, half, half * 2, TweenType.Linear, TweenType.QuadraticIn);
			group.GetChildren().Add(first);

			Vector2 secondStart = position + new Vector2(-150, 0);
			FramedEffect second = CreateFramed("blockTiles", grid.tileFrame, false, delay + 10, endFrame, secondStart, origin, mirrored, 32f);
			AddMove(second, secondStart, secondStart + new Vector2(-spreadX, riseY), origin, mirrored, 0, half, TweenType.Linear, TweenType.Exponential);
			AddMove(second, secondStart + new Vector2(-spreadX, riseY), secondStart + new Vector2(-2 * spreadX, -riseY), origin, mirrored, half, half * 2, TweenType.Linear, TweenType.QuadraticIn);
			group.GetChildren().Add(second);

			Vector2 thirdStart = position + new Vector2(-150, 0);
			FramedEffect third = CreateFramed("blockTiles", grid.tileFrame, false, delay + 24, endFrame, thirdStart, origin, mirrored, 32f);
			AddMove(third, thirdStart, thirdStart + new Vector2(-spreadX, riseY), origin, mirrored, 0, half, TweenType.Linear, TweenType.Exponential);
			AddMove(third, thirdStart + new Vector2(-spreadX, riseY), thirdStart + new Vector2(-2 * spreadX, -riseY), origin, mirrored, half, half * 2, TweenType.Linear, TweenType.QuadraticIn);
			group.GetChildren().Add(third);

			Vector2 fourthStart = position + new Vector2(150, 0);
			FramedEffect fourth = CreateFramed("blockTiles", grid.tileFrame, false, delay + 32, endFrame, fourthStart, origin, mirrored, 32f);
			AddMove(fourth, fourthStart, fourthStart + new Vector2(spreadX, riseY), origin, mirrored, 0, half, TweenType.Linear, TweenType.Exponential);
			AddMove(fourth, fourthStart + new Vector2(spreadX, riseY), fourthStart + new Vector2(2 * spreadX, -riseY), origin, mirrored, half, half * 2, TweenType.Linear, TweenType.QuadraticIn);
			group.GetChildren().Add(fourth);

			group.FitToChildren();
			return group;
		}

		/// <summary>
		/// A 40-frame stand that fades in from 0 to 1 with QuadraticIn.
		/// </summary>
		internal AnimatedEffect CreateHarlandStand(Vector2 position, Vector2 origin, bool mirrored, int startFrame, bool flip)
		{
			AnimatedEffect stand = Instance().CreateAnimation("harlandMain", "stand", flip, startFrame, startFrame + 40, position, origin, mirrored);
			Instance().AddFade(stand, 0, 1, 0, stand.FrameCount(), TweenType.QuadraticIn);
			return stand;
		}

		/// <summary>
		/// f goes from 0.3 to 0 and the uniform scale from 0.2 to 0.3 across the whole span.
		/// </summary>
		internal ReadyGoSprite CreateShine(Vector2 position, Vector2 origin, bool mirrored, int startFrame, int endFrame, bool flip)
		{
			ReadyGoSprite shine = Instance().CreateReadyGo("shine2", flip, startFrame, endFrame, position, origin, mirrored);
			Instance().AddFade(shine, 0.3f, 0, 0, shine.FrameCount());
			AddScale(shine, 0.2f, 0.3f, 0, shine.FrameCount());
			return shine;
		}

		/// <summary>
		/// An Orb sprite at a fixed 0.2 scale.
		/// </summary>
		internal ReadyGoSprite CreateOrb(Vector2 position, Vector2 origin, bool mirrored, int startFrame, int endFrame, bool flip)
		{
			ReadyGoSprite orb = Instance().CreateReadyGo("Orb", flip, startFrame, endFrame, position, origin, mirrored);
			orb.SetScale(new Vector2(0.2f, 0.2f));
			return orb;
		}

		/// <summary>
		/// Sets the parent used by pooled and Root-parented sprites created after this call.
		/// Sprites built earlier keep the parent they were given at Init.
		/// </summary>
		internal void SetRoot(Transform root)
		{
			Root = root;
		}
	}
}
