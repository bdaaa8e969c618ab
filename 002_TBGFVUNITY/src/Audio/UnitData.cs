/*
 * Wraps one unit's root GameObject and its visual Transform behind getters and setters that work
 * in pixel units: positions are multiplied by 100 on read and divided by 100 on write, and world
 * positions are measured from ScreenLayout.TopLeft with y pointing down. Flip state lives in two
 * sign fields apart from the scale magnitude, so GetScale and SetScale always deal in unsigned
 * sizes. Color index, state index, progress and rotation changes are pushed to a Notifier; the
 * first three only notify when the value actually changes.
 */
namespace Audio
{
    using System.Collections.Generic;
    using AnimationEngine;
    using UnityEngine;

    public class UnitData
    {
        /// <summary>
        /// Either 1 or -1. It multiplies the stored X scale, so GetScale reports the magnitude and
        /// the sign alone carries the flip.
        /// </summary>
        protected int scaleSignX = 1;
        protected int scaleSignY = 1;
        protected GameObject root;
        protected GameObject shadow;
        protected Transform visual;
        protected Sprite[] frames;
        /// <summary>
        /// Starts at zero, so calling SetTargetX before SetTargetY moves the visual with a y of 0.
        /// </summary>
        private Vector2 targetPosition;
        protected int index;
        private Notifier notifier = new Notifier();
        private float progress;
        private bool stateFlag;
        private int counter;
        private Dictionary<int, Notifier> notifiers;
        private bool updateFlag;
        private bool syncFlag;
        private int colorIndex;
        private int stateIndex;
        /// <summary>
        /// The order sets each color's index. Hashing once lets Animator calls take ints instead of
        /// strings.
        /// </summary>
        internal static readonly int[] ColorHashes = new int[] { Animator.StringToHash("white"), Animator.StringToHash("red"), Animator.StringToHash("blue"), Animator.StringToHash("yellow"), Animator.StringToHash("green"), Animator.StringToHash("purple") };
        internal static readonly int[] GlowHashes = new int[] { Animator.StringToHash("whiteGlow"), Animator.StringToHash("redGlow"), Animator.StringToHash("blueGlow"), Animator.StringToHash("yellowGlow"), Animator.StringToHash("greenGlow"), Animator.StringToHash("purpleGlow") };
        /// <summary>
        /// The unit marker animation of each player, indexed by player.
        /// </summary>
        internal static readonly int[] UnitMarkerHashes = new int[] { Animator.StringToHash("unitMarker1"), Animator.StringToHash("unitMarker2") };

        public void SetFlipY(bool value)
        {
            // The current magnitude is read with the old sign before the sign changes. For
            // example, with localScale.y of 2 and a sign of 1, SetFlipY(true) reads 2, sets the
            // sign to -1, and writes -2.
            bool flipped = this.scaleSignY == -1;
            if (flipped != value)
            {
                Vector2 scale = this.GetScale();
                if (value)
                {
                    this.scaleSignY = -1;
                }
                else
                {
                    this.scaleSignY = 1;
                }
                this.SetScale(scale);
            }
        }

        public virtual float GetTargetX()
        {
            return this.targetPosition.x;
        }

        public virtual float GetTargetY()
        {
            return this.targetPosition.y;
        }

        internal Transform GetVisual()
        {
            return this.visual;
        }

        public void SetActive(bool value)
        {
            this.root.SetActive(value);
        }

        public int GetIndex()
        {
            return this.index;
        }

        public float GetRotation()
        {
            // Unity reports eulerAngles in the 0 to 360 range, so after SetRotation(10) this
            // returns -350, which is the same angle.
            return -this.visual.eulerAngles.z;
        }

        public int GetColorIndex()
        {
            return this.colorIndex;
        }

        public void SetColorIndex(int value)
        {
            if (this.colorIndex != value)
            {
                this.colorIndex = value;
                this.notifier.OnColorIndexChanged(value);
            }
        }

        public int GetStateIndex()
        {
            return this.stateIndex;
        }

        public void SetStateIndex(int value)
        {
            if (this.stateIndex != value)
            {
                this.stateIndex = value;
                this.notifier.OnStateIndexChanged(value);
            }
        }

        public bool IsActiveInHierarchy()
        {
            return this.root.activeInHierarchy;
        }

        public Vector2 GetLocalPosition()
        {
            // This converts Unity units to pixels. SetLocalPosition divides by 100 to undo it.
            return (Vector2) (this.root.transform.localPosition * 100f);
        }

        internal GameObject GetRoot()
        {
            return this.root;
        }

        public void SetFlipX(bool value)
        {
            bool flipped = this.scaleSignX == -1;
            if (flipped != value)
            {
                Vector2 scale = this.GetScale();
                if (value)
                {
                    this.scaleSignX = -1;
                }
                else
                {
                    this.scaleSignX = 1;
                }
                this.SetScale(scale);
            }
        }

        public virtual void SetTargetX(float value)
        {
            this.targetPosition.x = value;
            // Each setter moves the visual right away, using both stored components.
            this.MoveTo(this.targetPosition, Vector2.zero, false);
        }

        public virtual void SetTargetY(float value)
        {
            this.targetPosition.y = value;
            this.MoveTo(this.targetPosition, Vector2.zero, false);
        }

        public float GetProgress()
        {
            return this.progress;
        }

        public void SetProgress(float value)
        {
            // The float is compared exactly, so any change at all, however small, raises a
            // notification.
            if (value != this.progress)
            {
                this.progress = value;
                this.notifier.OnProgressChanged(value);
            }
        }

        public void SetLocalPosition(Vector2 value)
        {
            this.root.transform.localPosition = (Vector3) (value / 100f);
        }

        public Vector2 GetWorldPosition()
        {
            // The y axis is negated so y grows downward. This is the inverse of the mapping MoveTo
            // applies after PortraitController.Mirror.
            return (Vector2) ((new Vector2(this.visual.position.x, -this.visual.position.y) + ScreenLayout.TopLeft) * 100f);
        }

        public Vector2 GetScale()
        {
            return new Vector2(this.visual.localScale.x * this.scaleSignX, this.visual.localScale.y * this.scaleSignY);
        }

        public virtual void MoveTo(Vector2 position, Vector2 offset, bool adjust)
        {
            // The unit's local X offset is subtracted and its local Y offset is added before
            // mirroring. The result is then scaled to Unity units and shifted by TopLeft.
            this.visual.position = (Vector3) (((PortraitController.Mirror((position + new Vector2(-this.GetLocalPosition().x, this.GetLocalPosition().y)) - offset, adjust) / 100f) - ScreenLayout.TopLeft));
            // The y is negated here, after the TopLeft shift, and z is set to 0.
            this.visual.position = new Vector3(this.visual.position.x, -this.visual.position.y, 0f);
        }

        public bool IsActive()
        {
            return this.root.activeSelf;
        }

        public void SetRotation(float value)
        {
            this.visual.eulerAngles = new Vector3(0f, 0f, -value);
            // The notifier receives the positive angle, while the transform stores its negation.
            this.notifier.OnRotationChanged(new Vector3(0f, 0f, value));
        }

        public void SetWorldPosition(Vector2 value)
        {
            this.MoveTo(value, Vector2.zero, false);
        }

        public void SetScale(Vector2 value)
        {
            Vector2 scale = value;
            scale.x *= this.scaleSignX;
            scale.y *= this.scaleSignY;
            this.visual.localScale = (Vector3) scale;
        }

        public void SetActiveInHierarchy(bool value)
        {
            // This compares against activeInHierarchy, but it sets the object's own active flag.
            if (value != this.IsActiveInHierarchy())
            {
                this.root.SetActive(value);
            }
        }
    }
}
