using System.Collections.Generic;
using UniRx;

/// <summary>
/// Booster cards: for coin, gem and exp, how many uses are left of the double (key doubleTimes)
/// and the five-times (key fivetimes) card. A use is spent by adding -1; a count never drops
/// below 0. Counts are saved under the same keys the iCloud copy uses.
/// </summary>
public class PlayerBufferCtrl : Singleton<PlayerBufferCtrl>
{
    public static int doubleTimes = 2;
    public static int fivetimes = 5;

    public static string doubleCoinKey = "doubleCoinBuffer";
    public static string doubleExpKey = "doubleExpBuffer";
    public static string doubleGemKey = "doubleGemBuffer";
    public static string fiveTimesCoinKey = "fiveTimesCoinBuffer";
    public static string fiveTimesExpKey = "fiveTimesExpBuffer";
    public static string fiveTimesGemKey = "fiveTimesGemBuffer";

    public ReactiveProperty<Dictionary<int, int>> coinBuffer = new ReactiveProperty<Dictionary<int, int>>(new Dictionary<int, int>());
    public ReactiveProperty<Dictionary<int, int>> gemBuffer = new ReactiveProperty<Dictionary<int, int>>(new Dictionary<int, int>());
    public ReactiveProperty<Dictionary<int, int>> expBuffer = new ReactiveProperty<Dictionary<int, int>>(new Dictionary<int, int>());

    public void Init()
    {
        coinBuffer.Value = Load(doubleCoinKey, fiveTimesCoinKey);
        gemBuffer.Value = Load(doubleGemKey, fiveTimesGemKey);
        expBuffer.Value = Load(doubleExpKey, fiveTimesExpKey);
    }

    Dictionary<int, int> Load(string doubleKey, string fiveKey)
    {
        Dictionary<int, int> dict = new Dictionary<int, int>();
        if (ES2.Exists(doubleKey))
        {
            dict[doubleTimes] = ES2.Load<int>(doubleKey);
        }
        if (ES2.Exists(fiveKey))
        {
            dict[fivetimes] = ES2.Load<int>(fiveKey);
        }
        return dict;
    }

    public void AddCoinBufffer(int times, int count)
    {
        Add(coinBuffer, times, count, BufferType.coin);
    }

    /// <summary>
    /// Without a count one use is spent.
    /// </summary>
    public void AddGemBufffer(int times, int count = -1)
    {
        Add(gemBuffer, times, count, BufferType.gem);
    }

    public void AddExpBuffer(int times, int count)
    {
        Add(expBuffer, times, count, BufferType.exp);
    }

    void Add(ReactiveProperty<Dictionary<int, int>> buffer, int times, int count, BufferType type)
    {
        // Only the double and five-times cards exist; spending a card that is not held does nothing.
        if (times != doubleTimes && times != fivetimes)
        {
            return;
        }
        Dictionary<int, int> dict = new Dictionary<int, int>(buffer.Value);
        int have;
        dict.TryGetValue(times, out have);
        dict[times] = have + count < 0 ? 0 : have + count;
        buffer.Value = dict;
        Save();
        GameEvent.eventUpdateBuffer.Invoke(type);
    }

    void Save()
    {
        Save(coinBuffer.Value, doubleCoinKey, fiveTimesCoinKey);
        Save(gemBuffer.Value, doubleGemKey, fiveTimesGemKey);
        Save(expBuffer.Value, doubleExpKey, fiveTimesExpKey);
    }

    void Save(Dictionary<int, int> dict, string doubleKey, string fiveKey)
    {
        if (dict.ContainsKey(doubleTimes))
        {
            ES2.Save<int>(dict[doubleTimes], doubleKey);
        }
        if (dict.ContainsKey(fivetimes))
        {
            ES2.Save<int>(dict[fivetimes], fiveKey);
        }
    }

    /// <summary>
    /// Called by Init when the app loses focus or quits: the counts are written out.
    /// </summary>
    public void OnDestroy()
    {
        Save();
    }
}
