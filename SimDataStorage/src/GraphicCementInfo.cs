/*
 * Holds four values (a GUID, a fill speed and two integer counts) and moves them between a compact
 * binary stream and a row of the shotcrete table. The public owned-data methods pass straight to
 * the private Serialize and Deserialize, which must keep the same field order. SaveToDatabase adds
 * a new row, while InitDataset leaves the dataset untouched.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Data;
using System.Data.Common;

using SyvoLia.Baseclasses;
using MySql.Data.MySqlClient;

using Framework.Serialization;


namespace SimDataStorage
{
  [Serializable()]
  public class GraphicCementInfo : IOwnedDataSerializableAndRecreatable, IDatabaseStorage
  {
    public int Chans2Use;
    public int LitresPerMeter;

    
    public Guid CementGuid = Guid.Empty;
    public double FillSpeed = 1.0;

    public GraphicCementInfo()
    {
    }
    public GraphicCementInfo(Guid guid, double fillSpeed)
    {
      this.CementGuid = guid;
      FillSpeed = fillSpeed;
    }

    #region IOwnedDataSerializable Members

    public void SerializeOwnedData(SerializationWriter writer, object context)
    {
      this.Serialize(writer, context);
    }

    public void DeserializeOwnedData(SerializationReader reader, object context)
    {
      this.Deserialize(reader, context);
    }

    #endregion
    private void Serialize(SerializationWriter writer, object context)
    {
      // Leading format number 1. Deserialize reads it and discards it, so the field order below is
      // the only layout rule between the two methods.
      writer.WriteOptimized((short)1);
      writer.Write(CementGuid);
      writer.Write(this.FillSpeed);
      writer.WriteOptimized(this.Chans2Use);
      writer.WriteOptimized(this.LitresPerMeter);
    }

    private void Deserialize(SerializationReader reader, object context)
    {
      reader.ReadOptimizedInt16();
      
      this.CementGuid = reader.ReadGuid();
      this.FillSpeed = reader.ReadDouble();
      this.Chans2Use = reader.ReadOptimizedInt32();
      this.LitresPerMeter = reader.ReadOptimizedInt32();
    }

    #region IDatabaseStorage Members

    public virtual void LoadFromDatabase(DbConnection dc, DataSet dataSet, DataRow dataRow, int saveID, int parentID, out bool info)
    {
      info =false;
      if (dataRow != null)
      {
        // Every column is required here: a DBNull value makes the conversions throw, and the GUID
        // text must parse.
        this.CementGuid = new Guid(Convert.ToString(dataRow["CementGuid"]));
        this.FillSpeed = Convert.ToDouble(dataRow["FillSpeed"]);
        this.Chans2Use = Convert.ToInt32(dataRow["ChansToUse"]); 
        this.LitresPerMeter = Convert.ToInt32(dataRow["LitresPerMeter"]);       
      }
    }

    public int SaveToDatabase(DbConnection dc, DataSet dataSet, DataRow dataRow, int saveID, int parentID, bool saveOutput)
    {
      int dataOk = 0;

      try
      {
        // Save this create new row
        dataRow = dataSet.Tables[DBTables.ShotcreteTable].NewRow();
        dataSet.Tables[DBTables.ShotcreteTable].Rows.Add(dataRow);

        // The new row's ID is read right after the row is added, and it is returned. If any step
        // throws, the message goes to the console and 0 is returned.
        dataOk = Convert.ToInt32(dataRow["ID"]);

        dataRow["MasterID"] = parentID;
        dataRow["CementGuid"] = CementGuid.ToString();
        dataRow["FillSpeed"] = FillSpeed;
        dataRow["ChansToUse"] = Chans2Use;
        dataRow["LitresPerMeter"] = LitresPerMeter;
        
      }

      catch (Exception err)
      {

        System.Console.WriteLine(err.Message);
      }
      return dataOk;
    }

    #region IDatabaseStorage Members


    /// <summary>
    /// Registers no adapter or table. If the shotcrete table is absent from dataSet,
    /// SaveToDatabase's lookup fails inside its try and it returns 0.
    /// </summary>
    public void InitDataset(DbConnection dc, DataSet dataSet, ref List<DataAdapterInfo> daList)
    {
      
    }    

    #endregion

    #endregion
  }
}
