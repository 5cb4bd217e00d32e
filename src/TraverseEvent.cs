/*
 * Base component for map events the party meets while traversing. InitEvent finds or builds an
 * "Appearance" model for the event and, when a gizmo is set, for its "Root", takes their
 * Animations with autoplay and default clip cleared, removes the gizmo model's shadow, hides the
 * gizmo, and sends "Begin", which here runs PostTouch. The lifecycle hooks only log in debug
 * builds; subclasses override them and CreateAppearance, which returns null here. Gizmo has to be
 * assigned before InitEvent, and Event before any hook logs, since every log reads its EventType.
 */
using UnityEngine;
using CProto;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.PackModule;
using Assets.GameLogic.GameModules.DungeonModule;

/// <summary>
/// 遍历过程中与队伍交互的事件响应基类
/// </summary>
public class TraverseEvent : MonoBehaviour
{
    /// <summary>
    /// Animation state names that subclasses pass when playing the idle, enabled and activated
    /// states.
    /// </summary>
    public string normalAnimName = "normal";
    /// <summary>
    /// 打开或关闭/开启状态
    /// </summary>
    public string enableAnimName = "enable";
    public string activateAnimName = "activate";

    /// <summary>
    /// Set through Event; each debug log dereferences it.
    /// </summary>
    protected LinkEvent             _linkEvent;
    protected GameObject            _gizmo;
    protected Animation             _widgetAnimation;
    protected Animation             _gizmoAnimation;

    public LinkEvent Event
    {
        get { return _linkEvent; }
        set { _linkEvent = value; }
    }

    /// <summary>
    /// Write-only; read by InitEvent and by subclasses, so it is assigned before InitEvent.
    /// </summary>
    public GameObject Gizmo
    {
        set { _gizmo = value; }
    }

    /// <summary>
    /// 初始化：创建外型，注册交互协程
    /// </summary>
    public void InitEvent(bool show)
    {
        // An existing "Appearance" child is reused; only when it is missing is CreateAppearance
        // called, which in this base returns null and leaves the event without a model.
        Transform model = transform.Find("Appearance");
        if (model == null)
        {
            model = CreateAppearance(transform, true);
        }

        if (model != null)
        {
            // The model's own Animation is preferred; otherwise the first Animation found among
            // its children is used.
            _widgetAnimation = model.animation;
            if (_widgetAnimation == null)
            {
                _widgetAnimation = model.GetComponentInChildren<Animation>();
            }
            // Clears autoplay and the default clip so no animation runs until DoAction or Begin
            // picks a state explicitly. A model without an Animation keeps none.
            if (_widgetAnimation != null)
            {
                _widgetAnimation.playAutomatically = false;
                _widgetAnimation.clip = null;
            }
            // The show argument decides whether the event model starts visible.
            model.gameObject.SetActive(show);
        }

        // 底座初始化
        if (_gizmo != null)
        {
            // The gizmo model lives under a child named "Root"; without it no gizmo Animation is
            // taken.
            Transform root = _gizmo.transform.Find("Root");
            if (root != null)
            {
                model = root.Find("Appearance");
                if (model == null)
                {
                    model = CreateAppearance(root, false);
                }

                if (model != null)
                {
                    _gizmoAnimation = model.animation;
                    if (_gizmoAnimation == null)
                    {
                        Animation[] anims = model.GetComponentsInChildren<Animation>(true);
                        // When the model has no Animation of its own, the first child Animation is
                        // used, including inactive ones; with none the gizmo keeps no Animation.
                        _gizmoAnimation = anims.Length > 0 ? anims[0] : null;
                    }
                    if (_gizmoAnimation != null)
                    {
                        _gizmoAnimation.playAutomatically = false;
                        _gizmoAnimation.clip = null;
                    }

                    // 移除影子
                    WidgetShadow shadow = model.GetComponentInChildren<WidgetShadow>();
                    // Only the first WidgetShadow under the gizmo model is destroyed, together
                    // with its GameObject.
                    if (shadow != null)
                    {
                        GameObject.Destroy(shadow.gameObject);
                    }
                }
            }
            // The gizmo is hidden even when no Root or model was found.
            _gizmo.SetActive(false);
        }

        // 触发检查流程
        SendMessage("Begin", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// 远方预料：地图加载完成后，循环遍历加载后的边界事件，方向为从近到远
    /// </summary>
    public virtual void Forcast()
    {
        // Each hook only logs, and only in debug builds; overrides replace this behaviour.
        if (Debug.isDebugBuild)
        {
            Debug.Log(string.Format("Event {0} forcast", _linkEvent.EventType));
        }
    }

    /// <summary>
    /// 接触响应：队伍走进遍历边界事件半径
    /// </summary>
    public virtual void Touch()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log(string.Format("Event {0} touch", _linkEvent.EventType));
        }
    }

    /// <summary>
    /// 事后响应：队伍离开遍历边界事件半径，主界面反馈动效后
    /// </summary>
    public virtual void PostTouch()
    {
            if (Debug.isDebugBuild)
            {
                Debug.Log(string.Format("Event {0} disable", _linkEvent.EventType));
            }
        }

    /// <summary>
    /// 交互响应：用户点击远方
    /// </summary>
    public virtual void Activate()
    {
        if (Debug.isDebugBuild)
            {
                Debug.Log(string.Format("Event {0} activate", _linkEvent.EventType));
            }
        }

    /// <summary>
    /// 交互事后响应：服务器回包
    /// </summary>
    public virtual void PostActivate(CMD_MAPEVENT_RESULTSC result)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log(string.Format("Event {0} post activate", _linkEvent.EventType));
            }
        }

    /// <summary>
    /// 结算完成响应
    /// </summary>
    public virtual void Settle()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log(string.Format("Event {0} dispose", _linkEvent.EventType));
        }
    }

    /// <summary>
    /// 自动刷新
    /// </summary>
    public virtual void Refresh(MapEventUpdate update)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log(string.Format("Event {0} updated", _linkEvent.EventType));
        }
    }

    // 视野过远的时候由遍历进程置为非active，等待加载的时候重置并purge
    public virtual void Purge()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log(string.Format("Event {0} purged", _linkEvent.EventType));
        }
    }

    public virtual void Check()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log(string.Format("Event {0} checked", _linkEvent.EventType));
        }
    }

    protected void Begin()
    {
        // Reached by name through SendMessage at the end of InitEvent, so the model starts in the
        // post-touch state.
        PostTouch();
    }

    protected void StartEffect(Transform host, GameObject eff)
    {
        // The copy takes the host's layer when there is a host; it is then parented to the host
        // (or left at the root when host is null), centred, given unit scale and world rotation
        // identity.
        GameObject obj = Instantiate(eff) as GameObject;
        if (obj != null)
        {
            if (host != null)
            {
                DRAVEVANHelper.SetLayer(obj, host.gameObject.layer);
            }

            Transform tf = obj.transform;
            tf.parent = host;
            tf.localPosition = Vector3.zero;
            tf.localScale = Vector3.one;
            tf.rotation = Quaternion.identity;
        }
    }

    protected virtual Transform CreateAppearance(Transform parent, bool isWidget)
    {
        // Returning null means InitEvent leaves the event or gizmo without an Appearance.
        return null;
    }
}
