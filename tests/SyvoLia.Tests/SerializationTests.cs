using System;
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
    }
}
