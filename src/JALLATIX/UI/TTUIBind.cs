/*
 * Sets TTUIPage's synchronous UI loader to Resources.Load once; the static flag turns later Bind
 * calls into no-ops.
 */
using JALLATIX.UI;
using System;
using UnityEngine;

namespace JALLATIX.UI
{
	public class TTUIBind : MonoBehaviour
	{
		private static bool isBind;

		public static void Bind()
		{
			if (!TTUIBind.isBind)
			{
				TTUIBind.isBind = true;
				TTUIPage.delegateSyncLoadUI = new Func<string, UnityEngine.Object>(Resources.Load);
			}
		}

	}
}
