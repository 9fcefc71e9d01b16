// Stand-in for the engine's UI packages (UnityEngine.UI, UnityEngine.EventSystems,
// UnityEngine.Events): graphics that keep their values, selectables with their navigation,
// buttons whose click event can be invoked, toggles with their groups, layout settings and the
// event system's selection. Nothing is drawn. Written from the game's calls. Not the engine's code.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>A call wired in a scene or prefab: a method of an object, kept when the object is copied.</summary>
    [System.Serializable]
    public class PersistentCall
    {
        public Object Target;
        public string MethodName;

        internal void Invoke(object argument)
        {
            var method = Target.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                .First(m => m.Name == MethodName && m.GetParameters().Length <= 1);
            method.Invoke(Target, method.GetParameters().Length == 0 ? null : new[] { argument });
        }
    }

    [System.Serializable]
    public class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        /// <summary>Wires a method of a scene object, as the editor does; copies of the object keep it.</summary>
        protected void AddPersistentCall(System.Delegate call)
        {
            var target = call.Target as Object ?? throw new System.ArgumentException("A persistent call needs a method of an engine object");
            m_PersistentCalls.Add(new PersistentCall { Target = target, MethodName = call.Method.Name });
        }

        protected void InvokePersistentCalls(object argument)
        {
            foreach (var call in m_PersistentCalls.ToArray())
            {
                if (call.Target != null)
                {
                    call.Invoke(argument);
                }
            }
        }
    }

    [System.Serializable]
    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => _listeners.Add(call);
        public void RemoveListener(UnityAction call) => _listeners.Remove(call);
        public void AddPersistentListener(UnityAction call) => AddPersistentCall(call);

        public void Invoke()
        {
            InvokePersistentCalls(null);
            foreach (var listener in _listeners.ToArray())
            {
                listener();
            }
        }
    }

    [System.Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => _listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => _listeners.Remove(call);
        public void AddPersistentListener(UnityAction<T0> call) => AddPersistentCall(call);
        public void AddPersistentListener(UnityAction call) => AddPersistentCall(call);

        public void Invoke(T0 arg0)
        {
            InvokePersistentCalls(arg0);
            foreach (var listener in _listeners.ToArray())
            {
                listener(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
            currentInputModule = eventSystem;
        }

        internal EventSystem currentInputModule { get; }
    }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour
    {
        private static EventSystem _current;

        /// <summary>The scene's event system; the player makes one when the scene has none.</summary>
        public static EventSystem current
        {
            get
            {
                if (_current == null)
                {
                    // Unity's EventSystem.current is null while no event system is enabled; this
                    // stub finds one or creates a new object holding one instead.
                    _current = FindObjectOfType<EventSystem>() ?? new GameObject("EventSystem").AddComponent<EventSystem>();
                }
                return _current;
            }
        }

        public GameObject currentSelectedGameObject { get; private set; }

        /// <summary>Selecting an object tells its select handlers.</summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            // Unlike Unity, no deselect is sent to the object selected before, and selecting the
            // already selected object calls its select handlers again instead of doing nothing.
            currentSelectedGameObject = selected;
            if (selected == null)
            {
                return;
            }
            foreach (var handler in selected.GetComponents<ISelectHandler>())
            {
                handler.OnSelect(new BaseEventData(this));
            }
        }
    }

    public class BaseRaycaster : UIBehaviour
    {
        public virtual int sortOrderPriority => int.MinValue;
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;
        [SerializeField] private bool m_FillCenter = true;
        [SerializeField] private bool m_PreserveAspect;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        /// <summary>Kept between 0 and 1.</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        public bool fillCenter
        {
            get { return m_FillCenter; }
            set { m_FillCenter = value; }
        }

        public bool preserveAspect
        {
            get { return m_PreserveAspect; }
            set { m_PreserveAspect = value; }
        }
    }

    public class Text : Graphic
    {
        [SerializeField] private string m_Text = string.Empty;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
    }

    public struct Navigation
    {
        public enum Mode
        {
            None = 0,
            Horizontal = 1,
            Vertical = 2,
            Automatic = 3,
            Explicit = 4
        }

        public Mode mode { get; set; }
        public Selectable selectOnUp { get; set; }
        public Selectable selectOnDown { get; set; }
        public Selectable selectOnLeft { get; set; }
        public Selectable selectOnRight { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition
        {
            None,
            ColorTint,
            SpriteSwap,
            Animation
        }

        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Transition m_Transition = Transition.ColorTint;
        private Navigation _navigation = new Navigation { mode = Navigation.Mode.Automatic };

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public Transition transition
        {
            get { return m_Transition; }
            set { m_Transition = value; }
        }

        public Navigation navigation
        {
            get { return _navigation; }
            set { _navigation = value; }
        }
    }

    public class Button : Selectable
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick => m_OnClick;
    }

    public class Toggle : Selectable
    {
        [System.Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool m_IsOn;
        [SerializeField] private ToggleGroup m_Group;
        [SerializeField] private ToggleEvent m_OnValueChanged = new ToggleEvent();

        /// <summary>What the scene wires to the toggle, told of each change of its state.</summary>
        public ToggleEvent onValueChanged => m_OnValueChanged;

        /// <summary>Turning a grouped toggle on turns the others of its group off first.</summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                // Unity skips the group when it or this toggle is inactive, and keeps a grouped
                // toggle on when turning it off would leave none on in a group that does not allow
                // that; this stub does neither.
                if (value && m_Group != null)
                {
                    m_Group.TurnOthersOff(this);
                }
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>
        /// With no OnDisable here, a disabled toggle stays in its group's list, where Unity removes
        /// it.
        /// </summary>
        private void OnEnable()
        {
            if (m_Group != null && !m_Group.Toggles.Contains(this))
            {
                m_Group.Toggles.Add(this);
            }
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                // Unlike Unity, assigning a group to a toggle that is on does not turn the group's
                // other toggles off, and the toggle is added even while inactive or already
                // listed.
                m_Group?.Toggles.Remove(this);
                m_Group = value;
                m_Group?.Toggles.Add(this);
            }
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> Toggles = new List<Toggle>();

        public bool AnyTogglesOn() => Toggles.Any(t => t != null && t.isOn);

        internal void TurnOthersOff(Toggle on)
        {
            foreach (var toggle in Toggles.Where(t => t != null && t != on))
            {
                toggle.isOn = false;
            }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private float m_VerticalNormalizedPosition = 1f;

        public float verticalNormalizedPosition
        {
            get { return m_VerticalNormalizedPosition; }
            set { m_VerticalNormalizedPosition = Mathf.Clamp01(value); }
        }
    }

    public class LayoutGroup : UIBehaviour
    {
        [SerializeField] private RectOffset m_Padding = new RectOffset();
        [SerializeField] private TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

        public RectOffset padding
        {
            get { return m_Padding; }
            set { m_Padding = value; }
        }

        public TextAnchor childAlignment
        {
            get { return m_ChildAlignment; }
            set { m_ChildAlignment = value; }
        }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint
        {
            Flexible,
            FixedColumnCount,
            FixedRowCount
        }

        [SerializeField] private Vector2 m_CellSize = new Vector2(100f, 100f);
        [SerializeField] private Vector2 m_Spacing;
        [SerializeField] private Constraint m_Constraint;
        [SerializeField] private int m_ConstraintCount = 2;

        public Vector2 cellSize
        {
            get { return m_CellSize; }
            set { m_CellSize = value; }
        }

        public Vector2 spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }

        public Constraint constraint
        {
            get { return m_Constraint; }
            set { m_Constraint = value; }
        }

        public int constraintCount
        {
            get { return m_ConstraintCount; }
            set { m_ConstraintCount = value; }
        }
    }

    public class RectMask2D : UIBehaviour
    {
    }

    public class GraphicRaycaster : BaseRaycaster
    {
        /// <summary>
        /// Unity's graphic raycaster gives its canvas's sorting order for a screen-space overlay
        /// canvas; this stub always gives the base value, int.MinValue.
        /// </summary>
        public override int sortOrderPriority => base.sortOrderPriority;
    }
}

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }
}
