/*
 * Hides or disables a UI element in Awake when a subclass condition holds; here the condition is
 * the current target group or game version being listed in the inspector. When a Selectable is
 * taken out of play, the explicit navigation of every other selectable that pointed at it is
 * redirected past it. The list of Selectables used for this is static and shared by all instances.
 * SpecificAction is an empty hook that subclasses may override.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Init;

namespace Common
{
    public abstract class SpecificFeature : MonoBehaviour
    {
        public Sprite DisabledSprite;
        public Actions WhatToDo;

        /// <summary>
        /// Shared across instances and rebuilt only when a condition passes and the list is empty
        /// or holds a destroyed entry, as after a scene load.
        /// </summary>
        private static Selectable[] _allSelectables;

        public enum Actions {
            None,
            Deactivate,
            DisableSelection,
            DisableSelectionWithGraphic,
            SpecificAction
        }

        protected abstract bool CheckCondition();

        void Awake()
        {
            if (CheckCondition())
            {
                if (_allSelectables == null || _allSelectables.Any(x => x == null))
                {
                    _allSelectables = FindObjectsOfType<Selectable>();
                }

                // None matches no case, so it does nothing.
                switch (WhatToDo)
                {
                    case Actions.Deactivate:
                        Deactivate();
                        break;
                    case Actions.DisableSelection:
                        DisableSelectable();
                        break;
                    case Actions.DisableSelectionWithGraphic:
                        DisableSelectableWithGraphic();
                        break;
                    case Actions.SpecificAction:
                        SpecificAction();
                        break;
                }
            }
        }

        void Deactivate()
        {
            var selectable = gameObject.GetComponent<Selectable>();
            if (selectable != null)
            {
                FixNavigation(selectable);
            }
            gameObject.SetActive(false);
        }

        void DisableSelectable()
        {
            var selectable = gameObject.GetComponent<Selectable>();
            if (selectable != null)
            {
                selectable.enabled = false;
                FixNavigation(selectable);
            }
        }
        
        void DisableSelectableWithGraphic()
        {
            DisableSelectable();

            // Adds a child Image showing DisabledSprite, inset 5% from each edge of this element.
            var newGo = new GameObject();
            newGo.name = "VersionDisabled";
            var image = newGo.AddComponent<Image>();
            image.sprite = DisabledSprite;
            image.preserveAspect = true;
            image.transform.SetParent(transform);
            var rt = image.transform as RectTransform;
            if (rt != null)
            {
                rt.anchorMin = new Vector2(.05f, .05f);
                rt.anchorMax = new Vector2(.95f, .95f);
                rt.offsetMin = Vector2.zero;
                rt.offsetMax = Vector2.zero;
                // SetParent keeps the world transform, which can leave a scale other than one, so
                // the scale is reset after parenting.
                rt.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// Example: if A's right points to B and B's right points to C, disabling B makes A's right
        /// point to C. Navigation is a struct, so a copy is edited and assigned back.
        /// </summary>
        private void FixNavigation(Selectable selectable)
        {
            foreach (var other in _allSelectables)
            {
                var nav = other.navigation;
                if (other.navigation.selectOnLeft == selectable)
                {
                    nav.selectOnLeft = selectable.navigation.selectOnLeft;
                }
                if (other.navigation.selectOnRight == selectable)
                {
                    nav.selectOnRight = selectable.navigation.selectOnRight;
                }
                if (other.navigation.selectOnUp == selectable)
                {
                    nav.selectOnUp = selectable.navigation.selectOnUp;
                }
                if (other.navigation.selectOnDown == selectable)
                {
                    nav.selectOnDown = selectable.navigation.selectOnDown;
                }
                other.navigation = nav;
            }
        }

        protected virtual void SpecificAction()
        {
        }
    }

    public class SpecificTargetFeature : SpecificFeature
    {
        public GameMode.TargetGroups[] IfTargetIsIn;

        /// <summary>
        /// True when the current GameMode.Target is listed in IfTargetIsIn.
        /// </summary>
        protected override bool CheckCondition()
        {
            return IfTargetIsIn.Contains(GameMode.Target);
        }
    }

    public class SpecificVersionFeature : SpecificFeature
    {
        public GameMode.Versions[] IfVersionIsIn;

        protected override bool CheckCondition()
        {
            // True when the running GameMode.Version is listed in IfVersionIsIn.
            return IfVersionIsIn.Contains(Init.GameMode.Version);
        }
    }
}
