/*
 * Keeps a list of file entries, each a name with its md5, size and preload flag, plus a platform
 * string, and reads and writes the whole map with BinaryFormatter. Entries are keyed by file name:
 * Insert, Remove, Combine, Reject and CopyFrom locate existing entries through Find, a linear
 * search, and then update, add or drop them. Parse rebuilds a map from a path, bytes or a stream
 * through a binder that admits only the map's own types, and Save writes it back. The list stays
 * null until the first Insert or Combine; Find, Remove, IsEmpty, Reject and CopyFrom treat a null
 * list as empty, while GetAllFiles returns it as null.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
namespace ResUpdate
{
	/// <summary>
	/// md5列表
	/// </summary>
	[Serializable]
	public class Md5Map
	{
		/// <summary>
		/// 文件列表
		/// </summary>
		private List<Md5Unit> files;

		/// <summary>
		/// Serialized with the map; null until SetPlatform, and while null both IsSamePlatform
		/// overloads return false, even for another null platform.
		/// </summary>
		private string m_platform;

		public Md5Map()
		{
		}

		/// <summary>
        /// 获取所有的文件列表
        /// </summary>
        /// <returns></returns>
		public List<Md5Unit> GetAllFiles()
		{
			return files;
		}

       
		/// <summary>
        /// 插入一个映像
        /// </summary>
        /// <param name="name">文件名</param>
        /// <param name="md5">md5</param> 
        /// <param name="size">size</param> 
		public void Insert(string name, string md5, int size, bool needPreLoad)
		{
			// A new or empty map has no list until its first insert.
			if(files == null)
			{
				files = new List<Md5Unit>();
			}

			// An existing name is updated in place, so names stay unique: Insert("a", "x", 5,
			// false) then Insert("a", "y", 7, true) leaves one entry with md5 y and size 7.
			Md5Unit find = Find(name);
			if(find == null)
			{
				files.Add(Md5Unit.Create(name, md5, size, needPreLoad));
			}
			else
			{
				find.md5 = md5;
				find.size = size;
				find.needPreLoad = needPreLoad;
			}
		}

		/// <summary>
		/// 移除一个文件
		/// </summary>
		/// <param name="name"></param>
		public void Remove(string name)
		{
			Md5Unit find = Find(name);
			if(find == null)
			{
				return;
			}
			files.Remove(find);
		}

		/// <summary>
		/// 解析md5文件
		/// </summary>
		/// <param name="file">文件的完整路径名</param>
		/// <returns>解析后的md5文件</returns>
		public static Md5Map Parse(string file)
		{
			lock(file)
			{
				try
				{
					using (FileStream fs = File.OpenRead(file)) {
						BinaryFormatter b = new BinaryFormatter();
						b.Binder = new Md5MapBinder();
						// A missing file, a bad stream or a type the binder rejects all end in the
						// catch below, which logs and returns null.
						return (Md5Map)b.Deserialize(fs);
					}
				}catch (Exception e){
					UnityEngine.Debug.LogError(e.ToString());
					return null;
				}	
			}
		}

		/// <summary>
		/// 解析md5文件
		/// </summary>
		/// <param name="bytes">文件字节流</param>
		public static Md5Map Parse(byte[] bytes)
		{
			try
			{
				using (MemoryStream ms = new MemoryStream(bytes)) {
					ms.Seek (0, SeekOrigin.Begin);
					return Parse (ms);
				}
			}catch (Exception e){
				UnityEngine.Debug.LogError(e.ToString());
				return null;
			}	

		}

		/// <summary>
		/// 解析md5
		/// </summary>
		/// <param name="stream"></param>
		/// <returns></returns>
		public static Md5Map Parse(Stream stream)
		{		
			// No try here: a bad stream or a rejected type throws to the caller, whereas the byte
			// and path overloads log and return null.
			BinaryFormatter b = new BinaryFormatter();
			b.Binder = new Md5MapBinder();
			return (Md5Map)b.Deserialize(stream);
		}
        
		/// <summary>
		/// 将另外一个Md5Map合并到该Md5Map上
		/// </summary>
		/// <param name="other">需要合并md5差异文件</param>
		public void Combine(Md5Map other)
		{
			if(other == null)
			{	
				throw new ArgumentNullException();
			}
			// With no list of its own, this map takes other's list object rather than copying its
			// entries.
			if(files == null)
			{
				files = other.files;
				return;
			}
			if(other.files == null)
			{
				return;
			}
			// For names already present only md5 and size are overwritten, and needPreLoad keeps
			// this map's value; units added from other are the same objects, not copies.
			foreach(Md5Unit unit in other.files)
			{
				Md5Unit find = Find(unit.fileName);
				if(find == null)
				{
					files.Add(unit);
				}
				else
				{
					find.md5 = unit.md5;
					find.size = unit.size;
				}
			}
		}

		/// <summary>
		/// 剔除两个md5相等的文件
		/// </summary>
		/// <param name="other"></param>
		public void Reject(Md5Map other)
		{
			if(other == null || other.files == null || other.files.Count == 0)
			{
				return;
			}
			if(files == null || files.Count == 0)
			{
				return;
			}
			foreach(Md5Unit unit in other.files)
			{
				Md5Unit find = Find(unit.fileName);
				if(find == null)
				{
					continue;
				}
				// Equals compares name, md5 and size, so an entry is dropped only when unchanged:
				// a.bin/abc/10 here and a.bin/abc/10 in other removes it, a.bin/abd/10 keeps it.
				// Removing inside the loop is fine because the loop walks other's list.
				if(find.Equals(unit))
				{
					files.Remove(find);
				}
			}
		}

		public void CopyFrom(Md5Map other)
		{
			if(other == null || other.files == null || other.files.Count == 0)
			{
				return;
			}
			// Only names missing here are added; entries already present keep their own values.
			foreach(Md5Unit unit in other.files)
			{
				Md5Unit find = Find(unit.fileName);
				if(find == null)
				{
					Insert(unit.fileName, unit.md5, unit.size, unit.needPreLoad);
				}
			}
		}

		/// <summary>
		/// 将md5对象保存到指定文件
		/// </summary>
		/// <param name="fullPath">存储文件完整路径</param>
		public void Save(string fullPath)
		{
			BinaryFormatter b = new BinaryFormatter();
			using (FileStream fs = File.Create(fullPath)) {
				// Written without a binder; Parse reads it back through Md5MapBinder.
				b.Serialize(fs, this);
			}
		}

		/// <summary>
		/// 查找文件名
		/// </summary>
		/// <param name="name"></param>
		public Md5Unit Find(string name)
		{
			if(files == null)
			{
				return null;
			}
			// Returns the first entry whose name is ordinally equal, or null.
			return files.Find(elem => {
				return elem.fileName == name;
			});
		}

		
		public bool IsEmpty()
        {
            return files == null || files.Count == 0;
        }

		public bool IsSamePlatform(string platform)
        {
            return m_platform != null && m_platform.Equals(platform);
        }

		public string GetPlatformStr()
		{
			return m_platform;
		}


        public bool IsSamePlatform(Md5Map other)
		{
			if(m_platform == null)
			{
				return false;
			}
			if(other == null)
			{
				return false;
			}
			return m_platform.Equals(other.m_platform);
		}

		public void SetPlatform(string platform)
		{
			m_platform = platform;
		}

		/// <summary>
		/// 只允许反序列化md5列表相关的类型
		/// </summary>
		private sealed class Md5MapBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				// Resolves the type named in the stream and returns it only for the map, its unit,
				// the unit list or the unit array; a name that does not resolve gives null, which
				// fails the check and throws as well.
				Type type = Type.GetType(typeName + ", " + assemblyName, false);
				if(type == typeof(Md5Map) || type == typeof(Md5Unit) ||
				   type == typeof(List<Md5Unit>) || type == typeof(Md5Unit[]))
				{
					return type;
				}
				throw new SerializationException("Unexpected type: " + typeName);
			}
		}
	}
}
