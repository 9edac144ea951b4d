/*
 * Two plain data holders: GameFileVersionConfig describes one file entry by name, digest text,
 * size and a useLocal flag, while ResVerInfo groups unsigned version numbers with no logic of its
 * own.
 */
using System;
using UnityEngine;

[Serializable]
public class GameFileVersionConfig
{

	[ColumnMappingAttribute("filename")]
 	public  string filename;

	[ColumnMappingAttribute("md5text")]
 	public  string md5text;

	[ColumnMappingAttribute("fileSize")]
 	public  int fileSize;

	[ColumnMappingAttribute("useLocal")]
 	public  int useLocal;

	public static int Length = 3;


/// <summary>
/// New instances start with useLocal set to 1, so an entry whose useLocal is never assigned holds 1
/// rather than 0.
/// </summary>
public GameFileVersionConfig(){
	useLocal = 1;
}


}
/// <summary>
/// 资源版本信息
/// </summary>
public class ResVerInfo
{
public uint sver;        //服务端版本信息
	public  uint rpcver;
	public  uint tilver;
	public  uint mpver;
	public  uint npcver;
	public  uint monver;
	public  uint mitmver;
	public  uint sklver;
	public  uint itmver;
	public  uint lver;
	public  uint meriver;
	public  uint misver;
	public  uint petver;
	public  uint lvlver;
	public  uint mktver;
	public  uint genver;		//general文件的基础版本
}
