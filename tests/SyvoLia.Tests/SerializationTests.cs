/*
 * Sends simulation data through the fast SerializationWriter and SerializationReader or through
 * BinaryFormatter and checks what comes back. Private ISerializable classes write entries under a
 * real type through SetType, so deserializing builds a VehicleCost, LoaderVehicle or
 * AdvancedBoltVehicle from an older or newer set of entries and shows how those readers handle
 * them. The scene tests call SetReferences on each loaded scene before reading its graph, sections
 * or layers.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Framework.Serialization;
using SyvoLia.Baseclasses;
using Xunit;

namespace SyvoLia.Tests
{
    public class SerializationTests
    {
        [Fact]
        public void ActivityTimesPerFaceProfileComeBackThroughTheFastSerializer()
        {
            FaceProfile p1 = new FaceProfile(1), p2 = new FaceProfile(2);
            // The two profiles go on the shared Simulator.Instance, replacing any list it held,
            // and their GUIDs then key the two distributions.
            Simulator.Instance.FaceProfiles = new FaceProfileList();
            Simulator.Instance.FaceProfiles.Add(p1);
            Simulator.Instance.FaceProfiles.Add(p2);
            Guid face1 = p1.GUID, face2 = p2.GUID;
            DistributionInfoList times = new DistributionInfoList(true);
            DistributionInfo a = new DistributionInfo(DistributionInfo.DistributionEnum.Triangular);
            a.ValueList = new double[] { 10, 20, 40 };
            DistributionInfo b = new DistributionInfo(DistributionInfo.DistributionEnum.Triangular);
            b.ValueList = new double[] { 5, 6, 7 };
            times.SetDistributionType(a, true);
            times.AddToList(face1, a);
            times.AddToList(face2, b);

            SerializationWriter writer = new SerializationWriter();
            writer.WriteObject(times);
            DistributionInfoList back = (DistributionInfoList)new SerializationReader(writer.ToArray()).ReadObject();

            Assert.Equal(new double[] { 10, 20, 40 }, back.GetDistribution(face1).ValueList);
            Assert.Equal(new double[] { 5, 6, 7 }, back.GetDistribution(face2).ValueList);
            Assert.Equal(DistributionInfo.DistributionEnum.Triangular, back.GetDistribution(face2).DistributionType);
        }

        /// <summary>
        /// A vehicle cost as version 1 wrote it: 8 diesel hour costs with the maintenance cost as a ninth.
        /// </summary>
        [Serializable]
        private class VehicleCostVersion1 : ISerializable
        {
            public void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                // SetType makes the formatter build a VehicleCost from these entries, so its
                // deserialization sees only the version 1 names and values added below.
                info.SetType(typeof(VehicleCost));
                info.AddValue("vcVersion", 1);
                info.AddValue("vcID", 7);
                info.AddValue("vcName", "Hauler");
                info.AddValue("vcInvestment", 500000L);
                info.AddValue("vcWriteOff", 5);
                info.AddValue("vcAnnualWriteOff", 100000L);
                info.AddValue("vcHourCosts", new double[] { 1, 2, 3, 4, 5, 6, 7, 8, 40 });
            }
        }

        [Fact]
        public void VehicleCostOfVersion1IsRead()
        {
            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            formatter.Serialize(ms, new VehicleCostVersion1());
            // Serialize leaves the stream at its end; without rewinding, Deserialize would start
            // reading past the data.
            ms.Position = 0;
            VehicleCost cost = (VehicleCost)formatter.Deserialize(ms);

            Assert.Equal(40, cost.MaintenanceCost);
            Assert.Equal(8, cost.GetHourCost(VehicleCost.CostGroupEnum.DieselHours, VehicleCost.CostTypeEnum.WearTear));
        }

        [Fact]
        public void BackfillModuleKeepsItsMethodAndAmount()
        {
            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            // Both values set in the initializer are checked after the round trip, so a field the
            // class does not write would come back as its default and fail the test.
            formatter.Serialize(ms, new ProductionBackfill { BackfillMethod = BackfillMethodEnum.PasteFill, TotalAmountInKilos = 5000 });
            ms.Position = 0;
            ProductionBackfill back = (ProductionBackfill)formatter.Deserialize(ms);

            Assert.Equal(BackfillMethodEnum.PasteFill, back.BackfillMethod);
            Assert.Equal(5000, back.TotalAmountInKilos);
        }

        /// <summary>
        /// A loader as a later version would write it: its vehicle part of a version this program does not know.
        /// </summary>
        [Serializable]
        private class LoaderOfALaterVersion : ISerializable
        {
            public void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                SerializationInfo loader = new SerializationInfo(typeof(LoaderVehicle), new FormatterConverter());
                // A new LoaderVehicle writes its full set of entries, so the stream differs from a
                // real loader only in the entry changed below.
                new LoaderVehicle(false, Guid.Empty).GetObjectData(loader, context);
                info.SetType(typeof(LoaderVehicle));
                foreach (SerializationEntry entry in loader)
                    info.AddValue(entry.Name, entry.Name == "mvVer" ? 6 : entry.Value);
            }
        }

        // The load fails (the loader came back with its defaults and the load went on).
        [Fact]
        public void LoaderOfALaterVersionIsRefused()
        {
            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            formatter.Serialize(ms, new LoaderOfALaterVersion());
            ms.Position = 0;
            // ThrowsAny passes for an exception of any type, so the test fixes only that
            // deserializing fails, not how.
            Assert.ThrowsAny<Exception>(() => formatter.Deserialize(ms));
        }

        /// <summary>
        /// An advanced bolter as an older version wrote it: three entries of time data and no work distance.
        /// </summary>
        [Serializable]
        private class OlderAdvancedBolter : ISerializable
        {
            public void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                SerializationInfo bolter = new SerializationInfo(typeof(AdvancedBoltVehicle), new FormatterConverter());
                new AdvancedBoltVehicle(false, Guid.Empty).GetObjectData(bolter, context);
                info.SetType(typeof(AdvancedBoltVehicle));
                foreach (SerializationEntry entry in bolter)
                    if (entry.Name != "abWorkDist")
                        info.AddValue(entry.Name, entry.Name == "abTimeData" ? new double[] { 1, 2, 3 } : entry.Value);
            }
        }

        [Fact]
        public void OlderAdvancedBolterGetsItsCarouselRefillTime()
        {
            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            formatter.Serialize(ms, new OlderAdvancedBolter());
            ms.Position = 0;
            AdvancedBoltVehicle back = (AdvancedBoltVehicle)formatter.Deserialize(ms);

            Assert.Equal(new double[] { 1, 2, 3, 0 }, back.TimeData);
        }

        [Fact]
        public void ShiftKeepsItsBreakAndEndVariation()
        {
            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            // Both variations are set away from their defaults so the round trip shows each one is
            // written and read back.
            formatter.Serialize(ms, new Shift(ShiftTypeEnum.Normal, Guid.Empty) { MealBreakVariation = 300, ShiftEndVariation = 600 });
            ms.Position = 0;
            Shift back = (Shift)formatter.Deserialize(ms);

            Assert.Equal(300, back.MealBreakVariation);
            Assert.Equal(600, back.ShiftEndVariation);
        }

        [Fact]
        public void SceneWithASectionComesBackThroughTheFastSerializer()
        {
            Vertex a = new Vertex(0, 0, 0), b = new Vertex(10, 0, 0);
            Edge e = new Edge(a, b);
            // The edge is registered on both its vertices before the three objects are added to
            // the scene.
            a.Connections.Add(e);
            b.Connections.Add(e);
            PelviNor.SceneGraph scene = new PelviNor.SceneGraph();
            scene.AddGraph(new Graph[] { a, b, e });
            Section section = new Section("drift");
            section.SetGraph(new GraphList { a, e, b });
            scene.AddSection(section);

            SerializationWriter writer = new SerializationWriter();
            // The cast picks the writer's overload for IOwnedDataSerializable, passing null as its
            // second argument, instead of WriteObject.
            writer.Write((IOwnedDataSerializable)scene, null);
            PelviNor.SceneGraph back = (PelviNor.SceneGraph)new SerializationReader(writer.ToArray()).ReadObject();
            back.SetReferences(false);

            // Two vertices and one edge make the three graph objects.
            Assert.Equal(3, back.GetGraph().Count);
            Assert.Equal(1, back.SectionCount);
            Assert.Equal("drift", back.GetSection(0).Name);
        }

        [Fact]
        public void LayerClearedAfterLoadingStaysEmptyWhenSavedAgain()
        {
            Vertex a = new Vertex(0, 0, 0);
            PelviNor.SceneGraph scene = new PelviNor.SceneGraph();
            scene.AddGraph(a);
            Layer layer = new Layer();
            scene.AddLayer(layer);
            a.SetLayer(layer);
            long length;
            // Save hands back bytes that BinaryFormatter reads as a SceneGraph; the length it
            // returns through out is not used here.
            PelviNor.SceneGraph loaded = (PelviNor.SceneGraph)new BinaryFormatter().Deserialize(new MemoryStream(scene.Save(new PelviNor.SaveInfo(), out length)));
            loaded.SetReferences(false);
            // The layer is cleared on the loaded copy; a second save and load must keep it null
            // rather than bring back the first layer.
            loaded.GetGraph()[0].SetLayer(null);

            PelviNor.SceneGraph again = (PelviNor.SceneGraph)new BinaryFormatter().Deserialize(new MemoryStream(loaded.Save(new PelviNor.SaveInfo(), out length)));
            again.SetReferences(false);
            Assert.Null(again.GetGraph()[0].GetLayer());
        }
    }
}
