using UnityEngine;
using TBGFV_UNITY.Mono.Graphics;
using AnimationEngine;

namespace TBGFV_UNITY.Mono.Graphics.Scene {
    public class BackgroundScene:GameScene {
        /// <summary>
        /// Whether or not to use a flat colored backdrop or graphic
        /// </summary>
        [SerializeField]
        protected bool useColor;
        /// <summary>
        /// Background color if colored backdrop
        /// </summary>
        [SerializeField]
        protected Color backgroundColor;
        /// <summary>
        ///  Width of background if colored backdrop
        /// </summary>
        [SerializeField]
        protected int width;
        /// <summary>
        /// Height of background if colored backdrop
        /// </summary>
        [SerializeField]
        protected int height;
        /// <summary>
        /// Name of background graphic if specific graphic
        /// </summary>
        [SerializeField]
        protected string spriteName;


        /// <summary>
        /// When not yet bound, this finds the manager on the object tagged "GameController". Throws
        /// if that object is missing.
        /// </summary>
        protected virtual void Awake() {
            if(GameSceneManager==null) {
                SetSceneManager(GameObject.FindGameObjectWithTag("GameController").GetComponent<SceneManager>());
            }

            transform.position = Vector3.zero;
        }

        protected virtual void Start() {

            SkipTransition(true);
        }


        /// <summary>
        /// In color mode the rect is filled with backgroundColor. In sprite
        /// mode an empty name builds nothing, and a missing sprite falls back to the "background"
        /// sprite.
        /// </summary>
        public override void Build() {

            if(useColor) {
                SpriteFactory.CreateRect(gameObject,backgroundColor,new Vector3(width,height),"PixelRect","Default");
            } else {
                if(spriteName==null||spriteName==string.Empty) {
                    return;
                }

                var sprite = SpriteFactory.LoadSprite("Backgrounds/"+spriteName);

                if(sprite==null) {
                    sprite = SpriteFactory.LoadSprite("Backgrounds/background");
                }

                var backgroundGO = new GameObject(string.Concat("background-",spriteName));
                var backgroundGOSpriteRenderer = backgroundGO.AddComponent<SpriteRenderer>();

                backgroundGOSpriteRenderer.sortingLayerID = 3;

                backgroundGOSpriteRenderer.sprite = sprite;
                backgroundGO.transform.SetParent(transform);
            }

        }

        /// <summary>
        /// Returns this, so these setters can be chained before the scene is added.
        /// </summary>
        public BackgroundScene SetColorBackground(Color backgroundColor,int width,int height) {
            useColor = true;
            this.backgroundColor = backgroundColor;
            this.width = width;
            this.height = height;

            return this;
        }

        public BackgroundScene SetSpriteBackground(string spriteName,int width,int height) {
            useColor = false;
            this.spriteName = spriteName;
            this.width = width;
            this.height = height;

            return this;
        }
    }
}
