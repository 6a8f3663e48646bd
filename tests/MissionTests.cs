/*
 * Mission files are written and read in temporary files. Save then Load must give back each
 * position. Load keeps the default of any element the file leaves out, and throws
 * FileNotFoundException for a file that is not there. These tests need no game, so the class is in
 * no collection.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Xunit;

namespace LOTR_The_battles.Tests
{
    public class MissionTests
    {
        [Fact]
        public void SaveWritesALevelFileThatLoadReadsBack()
        {
            string file = Path.GetTempFileName();
            Mission mission = new Mission();
            mission.startpos = new Vector3(1, 2, 3);
            // A negative X checks that signs survive the round trip.
            mission.tropos = new Vector3(-4, 5, 6);
            mission.Save(file);

            Mission loaded = Mission.Load(file);
            Assert.Equal(mission.startpos, loaded.startpos);
            Assert.Equal(mission.tropos, loaded.tropos);
            // upos was never set, so its default must round trip too.
            Assert.Equal(mission.upos, loaded.upos);
            File.Delete(file);
        }

        [Fact]
        public void LoadKeepsTheDefaultOfAMissingElementAndThrowsOnAMissingFile()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<Mission><upos><X>5</X><Y>0</Y><Z>7</Z></upos></Mission>");

            Mission loaded = Mission.Load(file);
            Assert.Equal(new Vector3(5, 0, 7), loaded.upos);
            // The file has no startpos, so a new Mission's default stays.
            Assert.Equal(new Mission().startpos, loaded.startpos);

            File.Delete(file);
            // The file was deleted just above, so Load has nothing to read.
            Assert.Throws<FileNotFoundException>(() => Mission.Load(file));
        }
    }
}
