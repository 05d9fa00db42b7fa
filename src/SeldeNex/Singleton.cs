/*
 * Lazily creates one instance per type T on first Instance access, and clears it in
 * OnApplicationQuit after ResetVal.
 */
using System;
namespace SeldeNex
{
	/// <summary>
	/// 单例基类
	/// </summary>
	public class Singleton<T> where T : class,new()
	{
		protected static T _instance;

		protected Singleton()
		{
			if (Singleton<T>._instance != null)
			{
				throw new Exception(string.Format("单例已被实例化过:{0}", typeof(T)));
			}
			// Runs in the base constructor, before the derived constructor body.
			Init();
		}

		public static T Instance
		{
			get
			{
				if (Singleton<T>._instance == null)
				{
					Singleton<T>._instance = Activator.CreateInstance<T>();
				}
				return Singleton<T>._instance;
			}
		}

		public virtual void Init()
		{
		}

		public void OnApplicationQuit()
		{
			this.ResetVal();
			Singleton<T>._instance = default(T);
		}

		public virtual void ResetVal()
		{
		}
		
	}
}
