/*
 * Holds a named marker trackable set as two base64 blobs, an XML part and a DAT part. It writes
 * them as a pair to files named after the record id under the temp cache's MarkerSets folder.
 */
using DORTANEX.Helper;


public class ZALDEFENDataSetRecord : EEDBRecord<ZALDEFENDataSetRecord>
{

	public string name {get;set;}
	public string marker_trackables_xml_b64 {get;set;}
	public string marker_trackables_dat_b64 {get;set;}

	public byte[] GetXMLBytes()
	{
		return BytesFromB64(marker_trackables_xml_b64);
	}

	public byte[] GetDATBytes()
	{
		return BytesFromB64(marker_trackables_dat_b64);
	}

	/// <summary>
	/// Writes only when both blobs give non-null bytes, then returns true. The DAT file is written
	/// before the XML file, and overwrite is passed to both writes.
	/// </summary>
	public bool SaveDataIntoFiles( bool overwrite = false )
	{		
		var xml = GetXMLBytes();
		var dat = GetDATBytes();

		// only save if we have both
		if(xml != null && dat != null)
	    {			
			FileSaver.SaveFile(dat,GetFilepath_DAT(),overwrite);
			FileSaver.SaveFile(xml,GetFilepath_XML(),overwrite);
			return true;
		}


		return false;
	}

	public string GetFilepath_XML()
	{
		return (GetFilePath_Base() + ".xml");
	}

	public string GetFilepath_DAT()
	{
		return (GetFilePath_Base() + ".dat");
	}

	/// <summary>
	/// For example, id 7 gives TempCachePath + "MarkerSets/7", which becomes ".../MarkerSets/7.xml"
	/// and ".../MarkerSets/7.dat".
	/// </summary>
	private string GetFilePath_Base()
	{
		var path = FilePathHelper.TempCachePath + "MarkerSets/";
		var idStr = id.ToString();
		return path+idStr;
	}

	private string GetPlayerPrefsLastKnownSaveKey()
	{
		// For example, id 7 gives "ZALDEFENDataSetRecord.7.marker_trackables_updated_at".
		return string.Format("ZALDEFENDataSetRecord.{0}.{1}",id.ToString(),"marker_trackables_updated_at");
	}

}
