/// <summary>
/// 加金币之后的回调
/// </summary>
public delegate void DelAddCoin();

/// <summary>
/// 扣金币成功之后的回调
/// </summary>
public delegate void DelSubCoin();

/// <summary>
/// 金币特效播放完的回调
/// </summary>
public delegate void DelPlayCoinEffect();
