/*
 * Writes objects as BinaryFormatter files into the project's Resources folder and reads them back
 * from a Resources path, a TextAsset or a byte array. Every formatter gets
 * VersionDeserializationBinder, which rebinds each stored type name to the currently executing
 * assembly, so data saved from another build of that assembly still finds its types. Each load
 * method logs and returns null when the asset is missing or deserialization throws, and callers
 * cast the returned object themselves.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;
using System.IO;

namespace mySerializer
{
	/// <summary>
	/// 異なるバージョン間のシリアライズを解決するクラス
	/// </summary>
	public sealed class VersionDeserializationBinder : SerializationBinder 
	{
		/// <summary>
		/// 同じクラスをほかのバージョンに流用できるようにする
		/// </summary>
		/// <returns>The to type.</returns>
		/// <param name="assemblyName">Assembly name.</param>
		/// <param name="typeName">Type name.</param>
		public override System.Type BindToType( string assemblyName, string typeName )
		{
			if( !String.IsNullOrEmpty( assemblyName ) && !String.IsNullOrEmpty( typeName ) )
			{
				System.Type typeToDeserialize = null;
				// The assembly name stored in the stream is discarded: "QuaveZa.PrefabModel"
				// recorded with an older assembly name is looked up in the current assembly
				// instead. Type.GetType returns null when the type is absent there.
				assemblyName = Assembly.GetExecutingAssembly().FullName;
				
				// The following line of code returns the type.
				typeToDeserialize = System.Type.GetType( String.Format( "{0}, {1}", typeName, assemblyName ) );
				return typeToDeserialize;
			}
			
			// Returning null leaves the formatter to its default binding, which happens whenever
			// either name is empty.
			return null;
		}
	}
	
	/// <summary>
	/// シリアルとするクラス
	/// </summary>
	public class Serializer
	{
		/// <summary>
		/// asset保存用フォルダ
		/// </summary>
		private static string kAssetResource = Application.dataPath + "/Resources/";

		//--------------- アセットフォルダーへの保存 -----------------

		/// <summary>
		/// アセットフォルダーに保存。保存用
		/// </summary>
		/// <param name="file_name">File name.</param>
		/// <param name="data">Data.</param>
		public static void SaveToAssetsResources(string file_name, object data)
		{
			// The ".bytes" extension makes Unity import the file as a TextAsset, whose bytes the
			// load methods read back; file_name may include subfolders, e.g.
			// "_bin_data/out_prefab_model/stage01".
			string path = kAssetResource + file_name + ".bytes";

			//もしファイルが存在するのなら削除する
			if( File.Exists(path) ) 
			{
				File.Delete( path );
				Debug.Log("[delete] - file already exist : " + path);
			}

			//--------- アセットフォルダーに作成するのはエディタでしか動かない

			Stream stream = File.Open( path , FileMode.Create );
			BinaryFormatter serializer = new BinaryFormatter();
			serializer.Binder = new VersionDeserializationBinder();
			serializer.Serialize( stream,data );
			stream.Close();
		}

		/// <summary>
		/// アセットフォルダーから読み込む
		/// </summary>
		/// <returns>The to assets resources.</returns>
		/// <param name="file_name">File name.</param>
		public static object LoadAtAssetsResources<T>(string file_name)
		{
			try
			{
				// Resources.Load takes the path relative to Resources without extension, so the
				// same file_name given to SaveToAssetsResources loads here.
				TextAsset asset = Resources.Load( file_name ) as UnityEngine.TextAsset;
				if( asset == null )
				{
					Debug.Log("asset load fail : " + file_name);
					return null;
				}
				
				//----------- ロード処理
				byte[] bytes = asset.bytes;
				
				MemoryStream stream = new MemoryStream( bytes );
				// T must have a public parameterless constructor or this throws and the method
				// returns null; the created instance is then replaced by the deserialized object.
				object data = Activator.CreateInstance(typeof(T));
				BinaryFormatter deserializer = new BinaryFormatter();
				deserializer.Binder = new VersionDeserializationBinder();
				// The deserialized object is returned whether or not it implements ISerializable.
				data = deserializer.Deserialize( stream );
				stream.Close();

				return data;
			}
			catch (Exception x) 
			{
				// Every failure, including a missing constructor, a corrupt stream or an
				// unresolved type, ends here with a log and a null result.
				Debug.LogError("Serializer.LoadAtAssetsResources() " + file_name + x + "\n");
				return null;
			}
		}

		/// <summary>
		/// アセットフォルダーから読み込む
		/// </summary>
		/// <returns>The to assets resources.</returns>
		/// <param name="asset">Asset.</param>
		public static object LoadAtAssets<T>(TextAsset asset)
		{
			try
			{
				if( asset == null )
				{
					Debug.Log("asset load fail");
					return null;
				}
				
				//----------- ロード処理
				byte[] bytes = asset.bytes;
				
				MemoryStream stream = new MemoryStream( bytes );
				object data = Activator.CreateInstance(typeof(T));
				BinaryFormatter deserializer = new BinaryFormatter();
				deserializer.Binder = new VersionDeserializationBinder();
				data = deserializer.Deserialize( stream );
				stream.Close();
				
				return data;
			}
			catch (Exception x) 
			{
				Debug.LogError( x );
				Debug.LogError("Serializer.LoadAtAssets()\n");
				return null;
			}
		}

		/// <summary>
		/// バイナリインスタンスからロード
		/// </summary>
		/// <returns>The to assets.</returns>
		/// <param name="bytes">Bytes.</param>
		public static object Load<T>(byte[] bytes)
		{
			try
			{				
				MemoryStream stream = new MemoryStream( bytes );
				object data = Activator.CreateInstance(typeof(T));
				BinaryFormatter deserializer = new BinaryFormatter();
				deserializer.Binder = new VersionDeserializationBinder();
				data = deserializer.Deserialize( stream );
				
				return data;
			}
			catch (Exception x) 
			{
				Debug.LogError( x );
				Debug.LogError("Serializer.LoadAtAssets()\n");
				return null;
			}
		}
	}
}
