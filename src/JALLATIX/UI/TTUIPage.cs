using System;
using System.Collections.Generic;
using UnityEngine;

namespace JALLATIX.UI
{
	public enum UIType
	{
		Normal,
		Fixed,
		PopUp,
		None,
	}

	public enum UIMode
	{
		DoNothing,
		HideOther,
		NeedBack,
		NoNeedBack,
	}

	public enum UICollider
	{
		None,
		Normal,
		WithBg,
	}

	/// <summary>
	/// Base of a UI page whose prefab is loaded from Resources at uiPath on first show. One
	/// instance per page class is kept; ShowPage builds it once, then Active and Refresh run on
	/// every show, and ClosePage hides it.
	/// </summary>
	public class TTUIPage
	{
		/// <summary>
		/// Set by TTUIBind.Bind to Resources.Load.
		/// </summary>
		public static Func<string, UnityEngine.Object> delegateSyncLoadUI = null;

		private static Dictionary<Type, TTUIPage> allPages = new Dictionary<Type, TTUIPage>();

		public UIType type = UIType.Normal;
		public UIMode mode = UIMode.DoNothing;
		public UICollider collider = UICollider.None;

		public string uiPath = string.Empty;
		public GameObject gameObject;
		public Transform transform;
		public UIDate uiDate;
		protected object _data;

		public TTUIPage(UIType type, UIMode mod, UICollider col)
		{
			this.type = type;
			this.mode = mod;
			this.collider = col;
		}

		public static void ShowPage<T>() where T : TTUIPage, new()
		{
			ShowPage<T>(null);
		}

		public static void ShowPage<T>(object pageData) where T : TTUIPage, new()
		{
			TTUIPage page;
			if (!allPages.TryGetValue(typeof(T), out page))
			{
				page = new T();
				allPages.Add(typeof(T), page);
			}
			page._data = pageData;
			page.Show();
		}

		public static void ClosePage<T>() where T : TTUIPage
		{
			TTUIPage page;
			if (allPages.TryGetValue(typeof(T), out page) && page.gameObject != null)
			{
				page.Hide();
			}
		}

		private void Show()
		{
			// The page object goes with the scene it was shown in; a later show builds it again.
			if (gameObject == null)
			{
				UnityEngine.Object prefab = delegateSyncLoadUI != null ? delegateSyncLoadUI(uiPath) : Resources.Load(uiPath);
				if (prefab == null)
				{
					Debug.LogError("TTUIPage: no prefab at " + uiPath);
					return;
				}
				GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
				go.name = uiPath;
				// Under the scene's own Canvas, not a kept panel's canvas (NetWork, LoadingUI).
				GameObject canvas = GameObject.Find("Canvas");
				if (canvas != null)
				{
					go.transform.SetParent(canvas.transform, false);
				}
				Awake(go);
			}
			// The page's data is read again on every show (the owned tanks of TankUpgradePageDate).
			if (uiDate != null)
			{
				uiDate.Reflesh();
			}
			Active();
			Refresh();
		}

		public virtual void Awake(GameObject go)
		{
			gameObject = go;
			transform = go.transform;
		}

		public virtual void Active()
		{
			gameObject.SetActive(true);
			transform.SetAsLastSibling();
		}

		public virtual void Hide()
		{
			gameObject.SetActive(false);
		}

		public virtual void Refresh()
		{
		}

		/// <summary>
		/// The first object named name anywhere under the page, inactive ones included.
		/// </summary>
		public GameObject Find(string name)
		{
			return Find(gameObject, name);
		}

		public GameObject Find(GameObject parent, string name)
		{
			foreach (Transform child in parent.GetComponentsInChildren<Transform>(true))
			{
				if (child.name == name)
				{
					return child.gameObject;
				}
			}
			return null;
		}
	}
}
