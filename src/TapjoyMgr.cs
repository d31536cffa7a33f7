/*
 * Singleton holding a read-only readiness flag that nothing here sets.
 */
using UnityEngine;
using Tapjoy;
using UniRx;

public class TapjoyMgr : MonoSingleton<TapjoyMgr>
{
    bool _isReady;
    public bool isReady { get { return _isReady; } }
}
