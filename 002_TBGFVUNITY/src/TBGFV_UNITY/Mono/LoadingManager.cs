/*
 * Loads, caches and releases the game's runtime assets: UI and piece prefabs, text prefabs,
 * materials, sprites, story packs, music tracks and sound effects. Awake fills the fixed caches
 * from Resources. LoadBundleAsync, run as a coroutine, opens an asset bundle, reads its
 * AssetBundleData metadata and registers the sprites, fonts, songs and sounds it lists in the
 * shared dictionaries that the Get methods read. Unloading works by mark and sweep: a
 * Mark...ForUnload call flags every entry, MarkBundleInUse, MarkPackInUse or a repeat
 * LoadBundleAsync clears the flag on entries still needed, and UnloadUnusedBundles or
 * UnloadUnusedPacks drops each flagged, non-permanent entry with its assets. ReleaseUnusedMemory
 * then runs a garbage collection and asks Unity to free assets that nothing references.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using AnimationEngine;
using Audio;
using TBGFV_UNITY;
using TBGFV_UNITY.Graphics.Sprites.Lib;
using TBGFV_UNITY.Mono.Serialized.DataModel;
using UnityEngine;

namespace TBGFV_UNITY.Mono
{
    public class LoadingManager : MonoBehaviour
    {

        /// <summary>
        /// Parent given to every MusicTrack built by LoadBundleAsync; it stays null until
        /// SetSpawnRoot is called, and tracks built before that call get whatever value it held
        /// then.
        /// </summary>
        private Transform music_transform;

        /// <summary>
        /// Tasks averaged by GetProgress; a non-empty list is what makes IsLoading true.
        /// </summary>
        private LinkedList<LoadTask> Loads;

        /// <summary>
        /// Prefabs keyed by the exact-case names used in LoadWidgetAssets, so ClonePrefab lookups
        /// are case-sensitive.
        /// </summary>
        private Dictionary<string, GameObject> Widgets;
        /// <summary>
        /// Keys are lower-case so they match the lower-cased GameFont names built in GetTextObject.
        /// </summary>
        private Dictionary<string, GameObject> RegisteredTextObjects;

        /// <summary>
        /// Keyed by lower-cased sprite name; filled by LoadBundleAsync and emptied per bundle by
        /// the unload methods.
        /// </summary>
        private Dictionary<string, SpriteData> SpriteDataBank;
        private Dictionary<string, Material> MatCache;
        /// <summary>
        /// Keyed by the bundle name exactly as passed to LoadBundleAsync, which is also the key
        /// UnloadUnusedBundles removes.
        /// </summary>
        private Dictionary<string, StoryDialoguePack> StoryPackCache;

        /// <summary>
        /// Every ContentPack found under Resources at startup, keyed by its lower-cased Name.
        /// </summary>
        private Dictionary<string, ContentPack> AssetPackages;
        private Dictionary<string, ContentPack> LoadedPackages;
        private Dictionary<string, MusicTrack> SongBank;
        private Dictionary<string, AudioClip> SoundClipBank;
        /// <summary>
        /// Metadata of each loaded bundle, keyed by the bundle name passed to LoadBundleAsync.
        /// </summary>
        private Dictionary<string, AssetBundleData> Bundles;
        /// <summary>
        /// Bundles opened by LoadBundleAsync that have not finished; a load that throws part-way
        /// leaves its bundle here until UnloadUnusedBundles unloads and drops it.
        /// </summary>
        private List<AssetBundle> InflightBundles;

        public bool IsLoading
        {
            get
            {
                // True while at least one LoadTask is in Loads.
                return Loads.Count > 0;
            }
        }

        /// <summary>
        /// Returns the mean of all task progress values, or 1 when nothing is loading, which also
        /// keeps the division below from dividing by zero. With tasks at 0.5 and 1.0, it returns
        /// 1.5 / 2 = 0.75.
        /// </summary>
        public float GetProgress()
        {
            if (!IsLoading)
            {
                return 1.0f;
            }

            float total = 0;
            foreach (LoadTask task in Loads)
            {
                total += task.Progress;
            }
            return total / Loads.Count;
        }

        /// <summary>
        /// Builds every cache before anything else can call into the manager; the three loader
        /// calls at the end depend on these dictionaries already existing.
        /// </summary>
        public void Awake()
        {
            Widgets = new Dictionary<string, GameObject>();
            RegisteredTextObjects = new Dictionary<string, GameObject>();

            SpriteDataBank = new Dictionary<string, SpriteData>();
            MatCache = new Dictionary<string, Material>();
            StoryPackCache = new Dictionary<string, StoryDialoguePack>();


            AssetPackages = new Dictionary<string, ContentPack>(10);
            LoadedPackages = new Dictionary<string, ContentPack>(5);

            SongBank = new Dictionary<string, MusicTrack>(10);
            SoundClipBank = new Dictionary<string, AudioClip>(10);
            Bundles = new Dictionary<string, AssetBundleData>(10);
            InflightBundles = new List<AssetBundle>(4);

            Loads = new LinkedList<LoadTask>();

            //ContentPacks must be within RESOURCE
            string contentPath = "ContentPacks/";


            // Dictionary.Add throws on a repeated key, so two packs whose names differ only in
            // case stop Awake here.
            foreach (ContentPack cp in Resources.LoadAll<ContentPack>(contentPath))
            {
                AssetPackages.Add(cp.Name.ToLower(), cp);
            }

            LoadWidgetAssets();
            CreateMaterials();
            RegisterTextObjects();

        }

        /// <summary>
        /// Must run before any bundle with songs is loaded, because LoadBundleAsync parents each
        /// new MusicTrack to this transform.
        /// </summary>
        public void SetSpawnRoot(Transform music)
        {
            music_transform = music;
        }


        /// <summary>
        /// Two materials are built from built-in shaders and the rest come from Resources.
        /// "default" must exist because GetMaterial and GetParticleMaterial fall back to it.
        /// </summary>
        private void CreateMaterials()
        {
            MatCache["default"] = new Material(Shader.Find("Sprites/Default"));
            MatCache["particleAlphaBlend"] = new Material(Shader.Find("Particles/Alpha Blended"));

            MatCache["mask1"] = Resources.Load<Material>("Materials/MaskMaterial 1");
            MatCache["masking1"] = Resources.Load<Material>("Materials/MaskingMaterial 1");

            MatCache["mask2"] = Resources.Load<Material>("Materials/MaskMaterial 2");
            MatCache["masking2"] = Resources.Load<Material>("Materials/MaskingMaterial 2");

            MatCache["stencilMask"] = Resources.Load<Material>("Materials/StencilCutMaskMat");
            MatCache["stencilMasking"] = Resources.Load<Material>("Materials/StencilCutMaskedMat");
        }

        /// <summary>
        /// Dictionary.Add throws on a repeated key. Resources.Load returns null for a missing path,
        /// so a wrong path still adds its key, with a null prefab.
        /// </summary>
        private void LoadWidgetAssets()
        {
            Widgets.Add("MainMenuUI", Resources.Load<GameObject>("Components/UI/MainMenu"));
            Widgets.Add("LeaderboardUI", Resources.Load<GameObject>("Components/UI/LeaderboardUI"));
            Widgets.Add("LadderProfileUI", Resources.Load<GameObject>("Components/UI/LadderProfile"));
            Widgets.Add("OnlineModeSelectionUI", Resources.Load<GameObject>("Components/UI/OnlineModeSelection"));
            Widgets.Add("CharacterSelectUI",Resources.Load<GameObject>("Components/UI/CharacterSelect"));
            Widgets.Add("PrivateMatchInviteUI", Resources.Load<GameObject>("Components/UI/PrivateMatchInviteUI"));
            Widgets.Add("FriendProfileUI", Resources.Load<GameObject>("Components/UI/FriendProfile"));
            Widgets.Add("GameResultUI", Resources.Load<GameObject>("Components/UI/GameResult"));
            Widgets.Add("MainOptionsUI", Resources.Load<GameObject>("Components/UI/MainOptions"));
            Widgets.Add("GameHudLoopUI", Resources.Load<GameObject>("Components/UI/HudLoop"));
            Widgets.Add("GameHudLoopBUI", Resources.Load<GameObject>("Components/UI/HudLoopB"));
            Widgets.Add("GameHudLoopDUI", Resources.Load<GameObject>("Components/UI/HudLoopD"));
            Widgets.Add("ControlMapperUI", Resources.Load<GameObject>("Components/UI/ControlMapper"));
            Widgets.Add("PauseUI", Resources.Load<GameObject>("Components/UI/Pause"));
            Widgets.Add("BackButtonUI", Resources.Load<GameObject>("Components/UI/BackButton"));
            Widgets.Add("BoardCellButtonUI", Resources.Load<GameObject>("Components/UI/BoardCellButton"));
            Widgets.Add("BlankWindowUI", Resources.Load<GameObject>("Components/UI/BlankWindow"));
            Widgets.Add("TextWindowUI", Resources.Load<GameObject>("Components/UI/TextWindow"));
            Widgets.Add("InvitationUI", Resources.Load<GameObject>("Components/UI/InviteOverlay"));
            Widgets.Add("NotificationUI", Resources.Load<GameObject>("Components/UI/Notification"));
            Widgets.Add("ScrollWindowUI", Resources.Load<GameObject>("Components/UI/ScrollWindow"));
            Widgets.Add("UserCreationUI", Resources.Load<GameObject>("Components/UI/UserCreation"));
            Widgets.Add("TutorialLauncherUI", Resources.Load<GameObject>("Components/UI/TutorialLauncher"));

            Widgets.Add("BButtonGeneric", Resources.Load<GameObject>("Components/UI/BButton"));

            Widgets.Add("Shape_Cr", Resources.Load<GameObject>("Graphics/Tetrads/Shape_Cr"));
            Widgets.Add("Shape_IL", Resources.Load<GameObject>("Graphics/Tetrads/Shape_IL"));
            Widgets.Add("Shape_IS", Resources.Load<GameObject>("Graphics/Tetrads/Shape_IS"));
            Widgets.Add("Shape_LS", Resources.Load<GameObject>("Graphics/Tetrads/Shape_LS"));
            Widgets.Add("Shape_LSM", Resources.Load<GameObject>("Graphics/Tetrads/Shape_LSM"));
            Widgets.Add("Shape_P", Resources.Load<GameObject>("Graphics/Tetrads/Shape_P"));
            Widgets.Add("Shape_Q", Resources.Load<GameObject>("Graphics/Tetrads/Shape_Q"));
            Widgets.Add("Shape_Tee", Resources.Load<GameObject>("Graphics/Tetrads/Shape_Tee"));
            Widgets.Add("Shape_U", Resources.Load<GameObject>("Graphics/Tetrads/Shape_U"));
            Widgets.Add("Shape_V", Resources.Load<GameObject>("Graphics/Tetrads/Shape_V"));
            Widgets.Add("Shape_W", Resources.Load<GameObject>("Graphics/Tetrads/Shape_W"));
            Widgets.Add("Shape_Zee", Resources.Load<GameObject>("Graphics/Tetrads/Shape_Zee"));
            Widgets.Add("Shape_SL", Resources.Load<GameObject>("Graphics/Tetrads/Shape_SL"));
            Widgets.Add("Shape_R", Resources.Load<GameObject>("Graphics/Tetrads/Shape_R"));
            Widgets.Add("Shape_RM", Resources.Load<GameObject>("Graphics/Tetrads/Shape_RM"));
            Widgets.Add("Shape_LL", Resources.Load<GameObject>("Graphics/Tetrads/Shape_LL"));
            Widgets.Add("Shape_FL", Resources.Load<GameObject>("Graphics/Tetrads/Shape_FL"));
            Widgets.Add("Shape_N", Resources.Load<GameObject>("Graphics/Tetrads/Shape_N"));
            Widgets.Add("Shape_NM", Resources.Load<GameObject>("Graphics/Tetrads/Shape_NM"));
            Widgets.Add("Shape_Y", Resources.Load<GameObject>("Graphics/Tetrads/Shape_Y"));
            Widgets.Add("Shape_YM", Resources.Load<GameObject>("Graphics/Tetrads/Shape_YM"));
        }

        /// <summary>
        /// Each key is a GameFont value's name in lower case, the form GetTextObject looks up;
        /// LoadBundleAsync can add or replace entries later.
        /// </summary>
        private void RegisterTextObjects()
        {
            RegisteredTextObjects.Add("bluetext", Resources.Load<GameObject>("Fonts/BlueText"));
            RegisteredTextObjects.Add("displaytext", Resources.Load<GameObject>("Fonts/DisplayText"));
            RegisteredTextObjects.Add("inverteddisplaytext", Resources.Load<GameObject>("Fonts/InvertedDisplayText"));
            RegisteredTextObjects.Add("redtext", Resources.Load<GameObject>("Fonts/RedText"));
            RegisteredTextObjects.Add("combotext", Resources.Load<GameObject>("Fonts/ComboText"));
        }

        /// <summary>
        /// Looks up the exact-case name; an unknown name is logged and gets the shared "default"
        /// material instead of null.
        /// </summary>
        public Material GetMaterial(string name)
        {
            if (MatCache.ContainsKey(name))
            {
                return MatCache[name];
            }

            Debug.Log("Material failed to find: " + name);
            return MatCache["default"];
        }

        /// <summary>
        /// Returns the single cached alpha-blend material after pointing its _MainTex at the
        /// requested sprite's texture, so every caller shares one instance and the latest call
        /// decides the texture for all of them. The texture name must belong to a loaded sprite,
        /// and index must fall inside that sprite's Sprites array.
        /// </summary>
        public Material GetParticleMaterial(string texture, int index = 0)
        {
            if (MatCache.ContainsKey("particleAlphaBlend"))
            {
                Material m = MatCache["particleAlphaBlend"];
                Texture2D mat = GetSprite(texture).Sprites[index].texture;
                m.SetTexture("_MainTex", mat);
                return m;
            }

            Debug.Log("Material failed to find: particleAlphaBlend");
            return MatCache["default"];
            
        }
        

        /// <summary>
        /// Instantiates a copy of the registered prefab, never the stored prefab itself. A null
        /// parent leaves the copy at the scene root, and an unknown name logs and returns null.
        /// </summary>
        public GameObject ClonePrefab(Transform parent, string prefab)
        {
            if (Widgets.ContainsKey(prefab))
            {
                GameObject ui =  (GameObject)GameObject.Instantiate(Widgets[prefab]);
                if (parent != null)
                {
                    // SetParent with one argument keeps the clone's world position, so its local
                    // transform is changed to match the new parent.
                    ui.transform.SetParent(parent);
                }
                return ui;
            }
            else
            {
                Debug.Log("ClonePrefab failed to find: " +  prefab);
                return null;
            }
        }
        
        /// <summary>
        /// Resolves the font by its enum name in lower case, such as a value named RedText mapping
        /// to "redtext", then clones that prefab under parent. Returns null when no prefab is
        /// registered for it.
        /// </summary>
        internal GameObject GetTextObject(Transform parent, GameFont font)
        {
            string path = font.ToString().ToLower();
            if (RegisteredTextObjects.ContainsKey(path))
            {
                GameObject basis = GameObject.Instantiate(RegisteredTextObjects[path]);
                basis.transform.parent = parent;
                return basis;
            }
            else
            {
                Debug.Log("GetTextObject failed to find: " + path);
                return null;
            }
        }

        /// <summary>
        /// Sprites are stored and looked up under their lower-cased names.
        /// </summary>
        public SpriteData GetSprite(string spriteName)
        {
            // Lower-casing makes lookups case-insensitive, matching the lower-cased keys
            // LoadBundleAsync writes.
            string lowerSpriteName = spriteName.ToLower();
            if (SpriteDataBank.ContainsKey(lowerSpriteName))
            {
                return SpriteDataBank[lowerSpriteName];
            }

            Debug.Log("Unfound Sprite Requested: " + lowerSpriteName);
            return null;
        }

        /// <summary>
        /// Looks up the lower-cased name, while LoadBundleAsync stores packs under the bundle name
        /// as given, so a hit needs that bundle name to be lower-case already.
        /// </summary>
        public StoryDialoguePack GetStoryPack(string name)
        {
            string lowerPackName = name.ToLower();
            if (StoryPackCache.ContainsKey(lowerPackName))
            {
                return StoryPackCache[lowerPackName];
            }

            Debug.Log("Unfound StoryPack Requested: " + lowerPackName);
            return null;
        }

        /// <summary>
        /// Builds a report for one entry of LoadedPackages, found by the exact name given. Each
        /// graphic pack's string form goes on its own line, followed by whether Widgets holds a
        /// prefab under that pack's name. An unknown name gives "Package 'x' Not Found".
        /// </summary>
        public string DescribePackage(string packageName)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Package ");
            sb.Append("'");
            sb.Append(packageName);
            sb.Append("'");


            ContentPack res;
            if (LoadedPackages.TryGetValue(packageName, out res))
            {
                GraphicPack[] gl = res.Package;

                for (int i = 0; i < gl.Length; i++)
                {
                    bool loadState = Widgets.ContainsKey(gl[i].Name);
                    sb.AppendLine("");
                    sb.Append(gl[i]);
                    sb.Append(" Loaded?:");
                    sb.Append(loadState.ToString());

                }

                return sb.ToString();
            }

            sb.Append(" Not Found");
            return sb.ToString();
        }

        //labels  bundles as ready to be cleared upon next unload pass
        public void MarkBundlesForUnload()
        {
            // First step of the bundle sweep: every bundle is flagged here, and only those cleared
            // again before UnloadUnusedBundles survive it.
            Dictionary<string, AssetBundleData>.Enumerator enumerator = Bundles.GetEnumerator();
            while (enumerator.MoveNext())
            {

                AssetBundleData ibd = enumerator.Current.Value;

                ibd.MarkedForUnload = true;
            }
        }

        /// <summary>
        /// Clears the flag on one loaded bundle so the next sweep keeps it; an unknown name does
        /// nothing.
        /// </summary>
        public void MarkBundleInUse(string name)
        {
            if (Bundles.ContainsKey(name))
            {
                Bundles[name].MarkedForUnload = false;
            }
        }

        /// <summary>
        /// Sweeps bundles in two passes. It first unloads any bundle left open by a LoadBundleAsync
        /// that threw, then removes every non-permanent bundle still flagged, with its sprites,
        /// sound effects, songs and story pack.
        /// </summary>
        public void UnloadUnusedBundles()
        {
            //unload straglers
            for (int i = 0; i < InflightBundles.Count;i++ )
            {
                Debug.Log("Found and Unloading Straggling Bundle: " + InflightBundles[i].name);
                // Unload(false) closes the bundle but leaves the assets already taken from it
                // alive.
                InflightBundles[i].Unload(false);
            }
            InflightBundles.Clear();



            //unload the RESOUECES already loaded
            if (Bundles.Count == 0)
            {
                return;
            }


            // Keys are gathered first and removed in a second loop, because removing from a
            // Dictionary while enumerating it throws InvalidOperationException.
            List<string> bundlesToLetGo = new List<string>();
            Dictionary<string, AssetBundleData>.Enumerator collectTrash = Bundles.GetEnumerator();
            while (collectTrash.MoveNext())
            {
                KeyValuePair<string, AssetBundleData> kv = collectTrash.Current;
                AssetBundleData ibd = kv.Value;

                if (ibd.Permanent || !ibd.MarkedForUnload)
                {
                    continue;
                }

                bundlesToLetGo.Add(kv.Key);
            }


            for (int i = 0; i < bundlesToLetGo.Count; i++)
            {
                string key = bundlesToLetGo[i];
                AssetBundleData ibd = Bundles[key];

                if (!Bundles.Remove(key))
                {
                    Debug.Log("Error Unloading Bundle: " + key);
                }

                
                //make sure the memory is cleaned as well
                for (int j = 0; j < ibd.SpriteData.Length; j++)
                {
                    SpriteData item = ibd.SpriteData[j];

                    if(!SpriteDataBank.Remove(item.Name.ToLower()))
                    {
                        Debug.Log("Error Unloading Sprite: " + item.Name);
                    }
                    // Releases the object held by the bundle's own SpriteData, since the metadata
                    // object can outlive this bank entry.
                    item.ClearSpriteObjectRef();
                }

                for (int j = 0; j < ibd.SoundEffects.Length; j++)
                {
                    string item = ibd.SoundEffects[j];
                    AudioClip ac;
                    if (SoundClipBank.TryGetValue(item, out ac))
                    {
                        // Destroys the clip copy that LoadBundleAsync instantiated, then drops its
                        // bank entry.
                        GameObject.Destroy(ac);
                        SoundClipBank.Remove(item);
                    }
                }

                for (int j = 0; j < ibd.Songs.Length; j++)
                {
                    string item = ibd.Songs[j].Name;


                    MusicTrack ao;
                    if (SongBank.TryGetValue(item, out ao))
                    {
                        // Release is called before the track leaves SongBank so the track can let
                        // go of what it holds.
                        ao.Release();
                        SongBank.Remove(item);
                    }
                    else
                    {
                        Debug.LogWarning("KEY NOT FOUND!!!!: " + item);
                    }
                }

                if (!string.IsNullOrEmpty(ibd.StoryPack))
                {
                    // Removes by the bundle key, the same key LoadBundleAsync used to store the
                    // pack.
                    StoryPackCache.Remove(key);
                }
                ibd = null;
            }
        }

        /// <summary>
        /// Removes the bundle record, its sprites, sound effects and songs; its fonts and story
        /// pack stay registered, and a reload registers them again.
        /// </summary>
        public void UnloadBundle(string assetName)
        {
            // Unlike UnloadUnusedBundles, this ignores Permanent and the unload flag and does not
            // call ClearSpriteObjectRef on the sprites. A missing name is only logged.
            if (!Bundles.ContainsKey(assetName))
            {
                Debug.Log("Failed to Unload(missing): " + assetName);
                return;
            }

            AssetBundleData ibd = Bundles[assetName];


            Bundles.Remove(assetName);

            //make sure the memory is cleaned as well
            for (int j = 0; j < ibd.SpriteData.Length; j++)
            {
                SpriteData item = ibd.SpriteData[j];

                if (!SpriteDataBank.Remove(item.Name.ToLower()))
                {
                    Debug.Log("Error Unloading Sprite: " + item.Name);
                }
            }

            // Sound effects and songs missing from their banks are skipped quietly here, without
            // the warning the sweep logs.
            for (int j = 0; j < ibd.SoundEffects.Length; j++)
            {
                AudioClip ac;
                if (SoundClipBank.TryGetValue(ibd.SoundEffects[j], out ac))
                {
                    GameObject.Destroy(ac);
                    SoundClipBank.Remove(ibd.SoundEffects[j]);
                }
            }

            for (int j = 0; j < ibd.Songs.Length; j++)
            {
                MusicTrack ao;
                if (SongBank.TryGetValue(ibd.Songs[j].Name, out ao))
                {
                    ao.Release();
                    SongBank.Remove(ibd.Songs[j].Name);
                }
            }


            ibd = null;

            Debug.Log(assetName + " Unloaded");
        }

        //labels all packages as ready to be cleared upon next unload pass
        public void MarkPacksForUnload()
        {
            // First step of the pack sweep, matching MarkBundlesForUnload but over LoadedPackages.
            Dictionary<string, ContentPack>.Enumerator enumerator = LoadedPackages.GetEnumerator();
            while (enumerator.MoveNext())
            {
                ContentPack ibd = enumerator.Current.Value;

                ibd.MarkedForUnload = true;
            }
        }

        public void MarkPackInUse(string name)
        {
            if (LoadedPackages.ContainsKey(name))
            {
                LoadedPackages[name].MarkedForUnload = false;
            }
        }


        /// <summary>
        /// Sweeps packs: each non-permanent pack still flagged loses its widget prefabs, sound
        /// effects and songs right away, while its LoadedPackages entry is removed after
        /// enumeration ends.
        /// </summary>
        public void UnloadUnusedPacks()
        {
            //unload the RESOUECES already loaded
            if (LoadedPackages.Count == 0)
            {
                return;
            }


            List<string> packagesToUnload = new List<string>();
            Dictionary<string, ContentPack>.Enumerator markedFor = LoadedPackages.GetEnumerator();
            while (markedFor.MoveNext())
            {
                KeyValuePair<string, ContentPack> kv = markedFor.Current;
                ContentPack ibd = kv.Value;

                // Permanent packs survive every sweep whatever their flag says.
                if (ibd.Permanent || !ibd.MarkedForUnload) { continue; }

                packagesToUnload.Add(ibd.Name);


                //make sure the memory is cleaned as well
                for (int i = 0; i < ibd.Package.Length; i++)
                {

                    string item = ibd.Package[i].Name;
                    Widgets.Remove(item);

                }

                for (int i = 0; i < ibd.SoundEffects.Length; i++)
                {
                    string item = ibd.SoundEffects[i];
                    // The indexers throw KeyNotFoundException, so every sound and song a flagged
                    // pack lists must still be in its bank when the sweep runs.
                    AudioClip ac = SoundClipBank[item];
                    GameObject.Destroy(ac);
                    SoundClipBank.Remove(item);
                }

                for (int j = 0; j < ibd.Songs.Length; j++)
                {
                    string item = ibd.Songs[j].Name;
                    MusicTrack ao = SongBank[item];
                    ao.Release();
                    SongBank.Remove(item);
                }

            }


            // LoadedPackages keys must be the lower-cased pack names, or this indexer throws.
            for (int i = 0; i < packagesToUnload.Count; i++)
            {
                string key = packagesToUnload[i].ToLower();
                ContentPack ibd = LoadedPackages[key];

                LoadedPackages.Remove(key);
            }


        }

        /// <summary>
        /// ClearClips runs first, then GC.Collect, so that managed references dropped before this
        /// point are gone when UnloadUnusedAssets checks which assets are still referenced.
        /// UnloadUnusedAssets is started but not waited for.
        /// </summary>
        public void ReleaseUnusedMemory()
        {
            SoundManager.Instance.ClearClips();
            GC.Collect();
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Coroutine that loads one bundle over several frames, yielding once per sprite and after
        /// each instantiated song part or sound effect. A bundle listing 3 sprites, 1 song with a
        /// loop and 2 sounds yields 3 + 2 + 2 = 7 times. An already-loaded name only clears its
        /// unload flag.
        /// </summary>
        public IEnumerator LoadBundleAsync(string name, bool networked = false)
        {
            Debug.Log("Loading: " + name);
            if (Bundles.ContainsKey(name))
            {
                Debug.LogWarning("AssetBundle " + name + " Already Loaded");
                Bundles[name].MarkedForUnload = false;
                yield break;
            }


            AssetBundle ab;
            if (networked)
            {
                // The networked path always throws, so callers must pass networked as false.
                throw new NotImplementedException("No implementation from Networked Assetpacks Yet");
            }
            else
            {
                // The file name is the bundle name appended straight to ASSET_BUNDLE_DIRECTORY, so
                // that directory string needs its trailing separator.
                ab = AssetBundle.LoadFromFile(PathConfig.ASSET_BUNDLE_DIRECTORY + name);

            }



            if (ab == null)
            {
                throw new Exception("AssetBundle: " + name +  " not found in " + PathConfig.ASSET_BUNDLE_DIRECTORY);
            }
            // The bundle is tracked as in flight once opened, so a later throw still leaves it
            // reachable for UnloadUnusedBundles.
            InflightBundles.Add(ab);




            //load meta data
            AssetBundleData bundle = ab.LoadAsset<AssetBundleData>(PathConfig.ASSET_BUNDLE_METADATA_DIRECTORY + "assetbundledata/" + name + "-meta.asset");

            if (bundle == null)
            {
                throw new Exception("AssetBundleData: " + name + "-meta.asset" + " not found in " + PathConfig.ASSET_BUNDLE_METADATA_DIRECTORY + "assetbundledata/");
                
            }

            // Registered before its contents load, so a call with the same name made while this
            // one is still yielding takes the already-loaded branch.
            Bundles.Add(name, bundle);

            //load story packs first if present
            StoryDialoguePack story = null;
            if (!string.IsNullOrEmpty(bundle.StoryPack))
            {
                story = ab.LoadAsset<StoryDialoguePack>(bundle.StoryPack);

                if (story == null)
                {
                    throw new Exception("StoryDialoguePack: " + name + "_story.asset" + " not found in " + bundle.StoryPack);
                    
                }

                // Stored under the bundle name, which is the key UnloadUnusedBundles removes.
                StoryPackCache[name] = story;
            }

            //LOAD SpriteData
            for (int i = 0; i < bundle.SpriteData.Length; i++)
            {
                SpriteData sd = bundle.SpriteData[i];
                // An unknown material name falls back to "default" inside GetMaterial.
                Material mat = GetMaterial(sd.Material);
                RuntimeAnimatorController controller = null;
                if (!String.IsNullOrEmpty(sd.AnimatorPath))
                {
                    controller = ab.LoadAsset<RuntimeAnimatorController>(sd.AnimatorPath);
                }

                if(!String.IsNullOrEmpty(sd.AnimatorPath) && controller == null)
                {
                    Debug.Log("Warning, Missing Animator Controller: " + sd.AnimatorPath);
                }

                // Loads the texture's sub-assets as sprites, for example each slice of a sliced
                // sheet, and the loop below converts them to a typed array.
                UnityEngine.Object[] segments = ab.LoadAssetWithSubAssets<Sprite>(sd.Path);

                Sprite[] convert = new Sprite[segments.Length];

                for (int c = 0; c < segments.Length; c++)
                {
                    convert[c] = segments[c] as Sprite;
                }
                
                if(SpriteDataBank.ContainsKey(sd.Name.ToLower()))
                {
                    Debug.Log("Loading Manager Error!  Sprite '" + sd.Name + "' Collision (Item Not Unloaded?)");
                }

                // A name already in the bank is replaced after the collision is logged.
                SpriteDataBank[sd.Name.ToLower()] = sd.CreateSprite(convert, mat, controller);

                yield return null;

            }

            

            //FONT 
            int fontCount = 0;
            // Fonts may be null in the metadata, which counts as zero fonts.
            if (bundle.Fonts != null) { fontCount = bundle.Fonts.Length; }
            for (int i = 0; i < fontCount; i++)
            {
                // Fonts are prefabs loaded from Resources, not from the bundle; they stay registered
                // after an unload, and a reload registers them again.
                GameObject fontInstance = Resources.Load<GameObject>("Fonts/" + bundle.Fonts[i]);
                TextMesh textMesh = fontInstance.GetComponent<TextMesh>();
                // Setting fontSize to 0 leaves the text size to the font asset itself.
                textMesh.fontSize = 0;
                RegisteredTextObjects[bundle.Fonts[i].ToLower()] = fontInstance;
            }

            //MUSIC
            if (bundle.Songs != null)
            {
                for (int i = 0; i < bundle.Songs.Length; i++)
                {
                    // Song parts are prefabs with an AudioSource, loaded from Resources by path,
                    // and each is instantiated as its own object.
                    GameObject oIn = GameObject.Instantiate(Resources.Load<GameObject>(bundle.Songs[i].IntroPath));
                    yield return null;

                    AudioSource asIn = oIn.GetComponent<AudioSource>();
                    AudioSource asLoop = null;
                    // A song with no loop path gets a null loop source.
                    if (!string.IsNullOrEmpty(bundle.Songs[i].LoopPath))
                    {
                        GameObject oLoop = GameObject.Instantiate(Resources.Load<GameObject>(bundle.Songs[i].LoopPath));
                        yield return null;
                        asLoop = oLoop.GetComponent<AudioSource>();
                    }




                    MusicTrack ao = new MusicTrack(asIn, asLoop, false);
                    ao.SetParent(music_transform);

                    string songName = bundle.Songs[i].Name;
                    try
                    {
                        // Add throws ArgumentException on a duplicate song name; it is logged with
                        // the bundle name and thrown again, which ends the coroutine with this
                        // bundle still in InflightBundles.
                        SongBank.Add(songName, ao);
                    }
                    catch (Exception e)
                    {
                        Debug.LogWarning("Failed To Add Duplicate Song: " + name + "-" + songName);
                        throw e;
                    }
                }
            }
            //SOUND EFFECTS
            if (bundle.SoundEffects != null)
            {
                for (int i = 0; i < bundle.SoundEffects.Length; i++)
                {
                    // Stores an instantiated copy of the clip from Resources, which is the object
                    // the unload methods destroy.
                    AudioClip sound = GameObject.Instantiate(Resources.Load<AudioClip>("Sounds/" + bundle.SoundEffects[i]));
                    yield return null;
                    SoundClipBank.Add(bundle.SoundEffects[i], sound);
                }
            }


            // Everything needed has been taken out of the bundle, so it is unloaded while keeping
            // those assets and is no longer tracked as in flight.
            ab.Unload(false);
            InflightBundles.Remove(ab);
            Debug.LogWarning("Load Bundle Successful: " + name);
        }

        /// <summary>
        /// Exact-case lookup that returns null when no song has that name.
        /// </summary>
        internal MusicTrack GetSongPlayer(string name)
        {
            MusicTrack so = null;

            if (SongBank.ContainsKey(name))
            {
                so = SongBank[name];
            }

            return so;
        }

        /// <summary>
        /// Exact-case lookup that returns null when no clip has that name.
        /// </summary>
        internal AudioClip GetSoundEffect(string name)
        {
            AudioClip ac = null;

            if (SoundClipBank.ContainsKey(name))
            {
                ac = SoundClipBank[name];
            }

            return ac;
        }

        /// <summary>
        /// Builds a report listing each loaded package with its asset count, each loaded bundle by
        /// key, and, while loading, the overall and per-task progress as percentages, so a progress
        /// of 0.75 prints as 75%.
        /// </summary>
        public override string ToString()
        {
            StringBuilder b = new StringBuilder();

            b.AppendLine("---Loading Manager---");
            Dictionary<string, ContentPack>.Enumerator ip = LoadedPackages.GetEnumerator();
            while (ip.MoveNext())
            {
                KeyValuePair<string, ContentPack> kv = ip.Current;
                ContentPack packageName = kv.Value;

                b.Append("Package ");
                b.Append("'");
                b.Append(packageName.Name);
                b.Append("'");
                GraphicPack[] gl = packageName.Package;


                b.Append("\nNumber of Assets: " + gl.Length.ToString());
                

                b.AppendLine("");
            }


            Dictionary<string, AssetBundleData>.Enumerator bundle = Bundles.GetEnumerator();
            while (bundle.MoveNext())
            {
                KeyValuePair<string, AssetBundleData> kv = bundle.Current;
                AssetBundleData packageName = kv.Value;

                b.Append("Bundle ");
                b.Append("'");
                b.Append(bundle.Current.Key);
                b.AppendLine("'");
                

            }

            if (Loads.Count > 0)
            {
                b.AppendLine("Loading: " + (GetProgress()*100).ToString() + "%");
                foreach (LoadTask task in Loads)
                {
                    b.AppendLine(task.FilePath + ":" + (task.Progress * 100).ToString() + "%");
                }
            }


            return b.ToString();
        }

    }
}
