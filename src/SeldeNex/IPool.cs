namespace SeldeNex
{
    /// <summary>
    /// 对象池中的对象
    /// </summary>
    public interface IPool
    {
        /// <summary>
        /// 创建时调用一次
        /// </summary>
        void OnCreate(SimplePool simplePool, PrefabPool prefabPool);

        /// <summary>
        /// 从池中取出时调用
        /// </summary>
        void OnUse();

        /// <summary>
        /// 回到池中或从池中删除时调用
        /// </summary>
        void OnDelete();
    }
}
