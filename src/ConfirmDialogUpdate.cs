/*
 * Drives one modal dialog panel with a title, a content text and one or two buttons, plus a
 * separate animation object with its own caption label. Awake stores the component in a static
 * slot and OnDestroy clears it, and the static helpers reach the live panel through Instance.
 * ShowConfirm or ShowConfirmAndCancel fill the labels, store the button callbacks and show the
 * panel; OnConfirm and OnCancel hide it and run the stored callback. Each method and accessor
 * first checks its own static XLua delegate, and when that delegate is set the call is forwarded
 * to it and the C# body is skipped.
 */
using System;
using XLua;
using UnityEngine;

    public class ConfirmDialogUpdate : UnityEngine.MonoBehaviour {

        /// <summary>
        /// Single live panel, set in Awake and reset to null in OnDestroy, so Instance is null
        /// before the first Awake and after destruction.
        /// </summary>
        private static ConfirmDialogUpdate _instance;

        [SerializeField]
        private GameObject go_root;

        [SerializeField]
        private UILabel lbl_title;

        [SerializeField]
        private UILabel lbl_content;

        [SerializeField]
        private UILabel lbl_confirmButton;

        [SerializeField]
        private UILabel lbl_cancelButton;

        [SerializeField]
        private UISprite btn_confirm;

        [SerializeField]
        private UISprite btn_cancel;

        /// <summary>
        /// Callbacks run by OnConfirm and OnCancel; they are overwritten on every ShowConfirm or
        /// ShowConfirmAndCancel, so only the most recently shown dialog's callbacks can fire.
        /// </summary>
        public System.Action confirmButtonAction;

        public System.Action cancelButtonAction;

        [SerializeField]
        private Transform ConnectAnimaton;

        [SerializeField]
        private UILabel lbl_connectionString;

        public GameObject LoadAnimation;

        /// <summary>
        /// Even construction gives the XLua delegate a chance to run, receiving the new object.
        /// </summary>
        public ConfirmDialogUpdate()

        {

          if (_c__Hitfix0_ctor != null) 

          {

            _c__Hitfix0_ctor(this);

          }

        }

    #region hotfix stuffs

        private static XLua.__Gen_Hotfix_Delegate0 _c__Hitfix0_ctor = null;

        private static XLua.__Gen_Hotfix_Delegate299 __Hitfix0_get_Instance = null;

        /// <summary>
        /// Returns whatever the getter delegate yields when one is set, otherwise the component
        /// registered by Awake.
        /// </summary>
        public static ConfirmDialogUpdate Instance {

          get 

          {

            if (__Hitfix0_get_Instance != null) 

            {

              return __Hitfix0_get_Instance();

            }

            else 

            {

              return _instance;

            }

          }

        }



        private static XLua.__Gen_Hotfix_Delegate0 __Hitfix0_Awake = null;

        private void Awake() 

        {

          if (__Hitfix0_Awake != null)

          {

            __Hitfix0_Awake(this);

          }

          else

          {

            _instance = this;

          }

        }



        private static XLua.__Gen_Hotfix_Delegate0 __Hitfix0_OnDestroy = null;

        /// <summary>
        /// Clearing the slot lets HideConnectingAnimation and ShowConnectingAnimation see null and
        /// do nothing once the panel is gone.
        /// </summary>
        private void OnDestroy() 

        {

          if (__Hitfix0_OnDestroy != null)

          {

            __Hitfix0_OnDestroy(this);

          }

          else

          {

            _instance = null;

          }

        }



        private static XLua.__Gen_Hotfix_Delegate3 __Hitfix0_ShowNetworkTip = null;

        public   void ShowNetworkTip(System.Action action)

        {

          if (__Hitfix0_ShowNetworkTip != null)

          {

            __Hitfix0_ShowNetworkTip(this, action);

            return;

          }

          // Shows a fixed network message with a single retry button; the wrapped callback hides
          // the panel before running the caller's action, so the action can open a new dialog that
          // stays visible.
          ShowConfirm("提示", "您当前的网络状况不太给力\n建议确认网络通畅后重试", "重试", () =>

              {

                  CloseDialog();

                  action();

              }

          );

        }



        private static XLua.__Gen_Hotfix_Delegate3 __Hitfix0_ShowAnimation = null;

        public   void ShowAnimation(string text)

        {

          if (__Hitfix0_ShowAnimation != null)

          {

            __Hitfix0_ShowAnimation(this, text);

            return;

          }

          // The caption is set before the object is activated, so the first visible frame already
          // shows the new text.
          lbl_connectionString.text = text;

          ConnectAnimaton.gameObject.SetActive(true);

        }



        private static XLua.__Gen_Hotfix_Delegate0 __Hitfix0_ShowConnectAnimation = null;

        public   void ShowConnectAnimation()

        {

          if (__Hitfix0_ShowConnectAnimation != null)

          {

            __Hitfix0_ShowConnectAnimation(this);

            return;

          }

          // Shares ConnectAnimaton with LoadPanelAnimation, so this only replaces the caption, and
          // a later HideAnimation hides both uses at once.
          ShowAnimation("连接中...");

        }



        private static XLua.__Gen_Hotfix_Delegate0 __Hitfix0_HideAnimation = null;

        public   void HideAnimation()

        {

          if (__Hitfix0_HideAnimation != null)

          {

            __Hitfix0_HideAnimation(this);

            return;

          }

          ConnectAnimaton.gameObject.SetActive(false);

        }



        private static XLua.__Gen_Hotfix_Delegate0 __Hitfix0_CloseDialog = null;

        public   void CloseDialog()

        {

          if (__Hitfix0_CloseDialog != null)

          {

            __Hitfix0_CloseDialog(this);

            return;

          }

          // Hides only go_root; the stored callbacks stay assigned until the next Show call
          // replaces them.
          go_root.gameObject.SetActive(false);

        }



        private static XLua.__Gen_Hotfix_Delegate0 __Hitfix0_ShowDialog = null;

        public   void ShowDialog()

        {

          if (__Hitfix0_ShowDialog != null)

          {

            __Hitfix0_ShowDialog(this);

            return;

          }

          go_root.gameObject.SetActive(true);

        }



        private static XLua.__Gen_Hotfix_Delegate300 __Hitfix0_ShowConfirm = null;

        public   void ShowConfirm(string title = "提示", string content = "", string confirmText = "", System.Action confirmAction = null)

        {

          if (__Hitfix0_ShowConfirm != null)

          {

            __Hitfix0_ShowConfirm(this, title, content, confirmText, confirmAction);

            return;

          }

          // Title and content are applied as given; an empty string simply leaves the label blank.
          lbl_title.text = title;

          lbl_content.text = content;

          // A single-button layout: the cancel button is hidden and the confirm button is moved to
          // x 0, y -82, centring it where ShowConfirmAndCancel puts it at x -108.
          btn_cancel.gameObject.SetActive(false);

          btn_confirm.cachedTransform.localPosition = new Vector3(0, -82, 0);

          //只显示确定按钮

          lbl_confirmButton.text = confirmText;

          confirmButtonAction = confirmAction;

          // Cleared so a cancel callback left from an earlier two-button dialog cannot fire for
          // this one.
          cancelButtonAction = null;

          ShowDialog();

        }



        private static XLua.__Gen_Hotfix_Delegate301 __Hitfix0_ShowConfirmAndCancel = null;

        public   void ShowConfirmAndCancel(string title = "提示", string content = "", string confirmText = "确定", System.Action confirmAction = null, string cancelText = "取消", System.Action cancelAction = null)

        {

          if (__Hitfix0_ShowConfirmAndCancel != null)

          {

            __Hitfix0_ShowConfirmAndCancel(this, title, content, confirmText, confirmAction, cancelText, cancelAction);

            return;

          }

          lbl_title.text = title;

          lbl_content.text = content;

          btn_cancel.gameObject.SetActive(true);

          // With both buttons visible, the confirm button shifts left to x -108 at the same height
          // of -82 used by the single-button layout.
          btn_confirm.cachedTransform.localPosition = new Vector3(-108, -82, 0);

          //确定，取消都显示

          lbl_confirmButton.text = confirmText;

          confirmButtonAction = confirmAction;

          // Unlike ShowConfirm, this sets the cancel label and callback every time, so passing
          // null for cancelAction makes OnCancel only close the panel.
          lbl_cancelButton.text = cancelText;

          cancelButtonAction = cancelAction;

          ShowDialog();

        }



        private static XLua.__Gen_Hotfix_Delegate0 __Hitfix0_ShowNetworkError = null;

        public static void ShowNetworkError(System.Action action)

        {

          if (__Hitfix0_ShowNetworkError != null)

          {

            __Hitfix0_ShowNetworkError(action);

            return;

          }

          // Goes through Instance with no null check, so it relies on Awake having registered a
          // panel.
          Instance.ShowNetworkTip(action);

        }

        private static XLua.__Gen_Hotfix_Delegate139 __Hitfix0_get_LoadPanelAnimation = null;

        private static XLua.__Gen_Hotfix_Delegate302 __Hitfix0_set_LoadPanelAnimation = null;

        public static bool LoadPanelAnimation 

        {

          get

          {

            if (__Hitfix0_get_LoadPanelAnimation != null) 

            {

              return __Hitfix0_get_LoadPanelAnimation();

            }

            // Reports whether the shared animation object itself is active, regardless of which
            // caption it is currently showing.
            return Instance.ConnectAnimaton.gameObject.activeSelf;

          }



          set 

          {

            if (__Hitfix0_set_LoadPanelAnimation != null) 

            {

              __Hitfix0_set_LoadPanelAnimation(value);

              return;

            }

            // Setting true shows the shared animation with a loading caption; setting false hides
            // it, even if ShowConnectAnimation was what turned it on.
            if (value)

            {

              Instance.ShowAnimation("加载页面中...");

            }

            else

            {

              Instance.HideAnimation();

            }

          }

        }



        private static XLua.__Gen_Hotfix_Delegate81 __Hitfix0_HideConnectingAnimation = null;

        public static void HideConnectingAnimation()

        {

          if (__Hitfix0_HideConnectingAnimation != null)

          {

            __Hitfix0_HideConnectingAnimation();

            return;

          }

          // Unlike ShowNetworkError, this silently does nothing when no panel is registered or the
          // animation transform is unassigned.
          if (Instance != null && Instance.ConnectAnimaton != null)

          {

            Instance.HideAnimation();

          }

        }



        private static XLua.__Gen_Hotfix_Delegate81 __Hitfix0_ShowConnectingAnimation = null;

        public static void ShowConnectingAnimation()

        {

          if (__Hitfix0_ShowConnectingAnimation != null)

          {

            __Hitfix0_ShowConnectingAnimation();

            return;

          }

          // Same guard as HideConnectingAnimation, so calling it before Awake or after OnDestroy
          // is a no-op rather than an exception.
          if (Instance != null && Instance.ConnectAnimaton != null)

          {

            Instance.ShowConnectAnimation();

          }

        }



        private static XLua.__Gen_Hotfix_Delegate0 __Hitfix0_OnConfirm = null;

        public   void OnConfirm()

        {

          if (__Hitfix0_OnConfirm != null)

          {

            __Hitfix0_OnConfirm(this);

            return;

          }

          // The panel is hidden before the callback runs, so a callback that shows another dialog
          // leaves it visible; reversing the order would hide that new dialog immediately.
          CloseDialog();

          // A null callback, for example from ShowConfirm called without confirmAction, leaves
          // only the close.
          if (confirmButtonAction != null) confirmButtonAction();

        }



        private static XLua.__Gen_Hotfix_Delegate0 __Hitfix0_OnCancel = null;

        public   void OnCancel()

        {

          if (__Hitfix0_OnCancel != null)

          {

            __Hitfix0_OnCancel(this);

            return;

          }

          // Same order as OnConfirm: hide first, then run the optional cancel callback, which
          // ShowConfirm always sets to null.
          CloseDialog();

          if (cancelButtonAction != null) cancelButtonAction();

        }

    #endregion

    }
