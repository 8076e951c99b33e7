/*
 * Alternates which of several controlled locations is operational, passing the role on each time
 * the active one has received another fixed amount. Body runs once: it resolves the configured IDs
 * to locations, registers this process on each location's ControlObjects when at least two
 * resolve, disables all but the first, and then cancels itself. After that, AmountAdded adds the
 * kilos to the matching entry and may switch the active location.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimCore;

namespace SyvoLia.Baseclasses
{
  [Serializable]
  public class LoadAmountControlObjectProcess : CProcess, IControlObjectProcess
  {
    class AmountReceivedInfo
    {
      public MineLocation Loc;
      public long AmountReceived;
      public AmountReceivedInfo(MineLocation loc)
      {
        Loc = loc;
        AmountReceived = 0;
      }
    }
    SyvoLia.Baseclasses.LoadAmountControlObject LoadAmountInfo;
    List<AmountReceivedInfo> ControlledObjectList = new List<AmountReceivedInfo>();
    /// <summary>
    /// Index in ControlledObjectList of the operational location; 0 matches Body leaving only the
    /// first entry enabled.
    /// </summary>
    int CurrentActiveLocation = 0;
    public LoadAmountControlObjectProcess(SyvoLia.Baseclasses.LoadAmountControlObject loadAmountInfo)
      : base(false)
    {
      this.LoadAmountInfo = loadAmountInfo;
    }

    public override void Body()
    {
      // With fewer than two configured IDs there is nothing to alternate, so setup is skipped.
      if (LoadAmountInfo.ControlledObjects != null && LoadAmountInfo.ControlledObjects.Count > 1)
      {
        MineLocation ml = null;
        ControlledObjectList = new List<AmountReceivedInfo>();
        for (int i = 0; i < LoadAmountInfo.ControlledObjects.Count; ++i)
        {
          ml = (MineLocation)Simulator.Instance.Layout.FindLocation(LoadAmountInfo.ControlledObjects[i]);
          if (ml != null)
          {
            ControlledObjectList.Add(new AmountReceivedInfo(ml));
          }
        }
        if (ControlledObjectList.Count > 1)
        {
          for (int i = 0; i < ControlledObjectList.Count; ++i)
          {
            ml = ControlledObjectList[i].Loc;
            if (ml.ControlObjects == null)
            {
              ml.ControlObjects = new List<IControlObjectProcess>();
            }
            ml.ControlObjects.Add(this);
          }
        }
        // Leaves only index 0 operational; with a single resolved location this loop does not run.
        for(int i = 1; i < ControlledObjectList.Count; ++i)
        {
          ControlledObjectList[i].Loc.SetOperational(false);
        }
      }
      this.Cancel();
    }

    #region IControlObjectProcess Members

    public void AmountAdded(Guid locID, long amountInKilos)
    {
      AmountReceivedInfo ari = ControlledObjectList.Find(delegate(AmountReceivedInfo a)
      {
        return a.Loc.ID == locID;
      });
      long received = ari.AmountReceived;
      ari.AmountReceived += amountInKilos;
      RecipientLocation currRec = null, nextRec = null;
      // Integer division detects crossing a threshold multiple: with 1000, going from 900 to 1100
      // gives 0 versus 1, so a switch is considered.
      if (received / LoadAmountInfo.AmountBetweenAvailabilitySwicthInKilos !=
        ari.AmountReceived / LoadAmountInfo.AmountBetweenAvailabilitySwicthInKilos)
      {
        currRec = (RecipientLocation)ari.Loc;
        // Only the active location hands over; amounts at other locations are just counted.
        if (ControlledObjectList.IndexOf(ari) == CurrentActiveLocation)
        {
          if (++CurrentActiveLocation >= ControlledObjectList.Count)
          {
            CurrentActiveLocation = 0;
          }
          nextRec = (RecipientLocation)ControlledObjectList[CurrentActiveLocation].Loc;
          nextRec.SetOperational(true);
          currRec.SetOperational(false);
        }
      }
    }

    public void AmountFetched(Guid locID, long amountInKilos)
    {

    }

    private void InitializeControlledObjects()
    {
    }
    #endregion
  }
}
