/*
 * Tests a capture-to-text conversion end to end: each test builds binary records in memory, writes
 * them to a temp file, runs a Process on its worker thread and compares the output lines with the
 * rows it expects. Rec frames every record; MacHeader, Element and Beacon build the MAC payloads;
 * Gps and the spectrum and noise arrays build the other record bodies. Convert owns the run: it
 * waits on the worker thread, which it reaches by reflection, and then checks the completion flags
 * and the percentage. A few tests also set or read static state in BAG, HTData and RSN directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ChameleonBAG;
using Xunit;

// BAG holds one conversion's state in static fields, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ConversionTests
{
    /// <summary>
    /// Manufacturer names come back padded to 42 characters, as the lookup test shows, so expected
    /// rows embed this padded form.
    /// </summary>
    static readonly string Apple = "Apple, Inc.".PadRight(42);

    // One record as Process reads it: id, ushort payload length, payload.
    static byte[] Rec(byte id, byte[] payload)
    {
        // The length goes low byte first; a payload over 65535 bytes would wrap, since only two
        // bytes are written.
        return new[] { id, (byte)payload.Length, (byte)(payload.Length >> 8) }.Concat(payload).ToArray();
    }

    static byte[] Le(params int[] shorts)
    {
        // Each value is cut to a short and written as two bytes in BitConverter's order.
        return shorts.SelectMany(s => BitConverter.GetBytes((short)s)).ToArray();
    }

    static byte[] Be(uint v)
    {
        // Reversing BitConverter's bytes gives the most significant byte first on a little-endian
        // host, e.g. 1 << 30 becomes 40 00 00 00.
        return BitConverter.GetBytes(v).Reverse().ToArray();
    }

    // Packet (17) or single MAC (18) header: RSSI -60 dB, flags 1, address 2 00-1B-63-01-02-03.
    static byte[] MacHeader(ushort frameControl, byte type)
    {
        var b = new byte[36];
        // -960 is -60 dB in sixteenths of a dB, which is why every expected row shows -60.
        Le(-960).CopyTo(b, 2);
        b[4] = type;
        b[5] = 1;
        // The frame control goes low byte first, so 0x4080 stores 0x80 then 0x40.
        BitConverter.GetBytes(frameControl).CopyTo(b, 10);
        new byte[] { 0x00, 0x1B, 0x63, 1, 2, 3 }.CopyTo(b, 18);
        return b;
    }

    static byte[] Element(byte id, params byte[] body)
    {
        return new[] { id, (byte)body.Length }.Concat(body).ToArray();
    }

    static byte[] Beacon(ushort frameControl, byte type, params byte[][] elements)
    {
        // After the 36-byte header come the bytes 1, 0 and the element count, then the elements
        // back to back.
        return MacHeader(frameControl, type).Concat(new byte[] { 1, 0, (byte)elements.Length })
            .Concat(elements.SelectMany(e => e)).ToArray();
    }

    static byte[] Ssid(string s)
    {
        return Element(0, Encoding.ASCII.GetBytes(s));
    }

    // Single MAC beacon with RSN, HT capabilities and HT information, then 80 multipath
    // components: (3,4), (4,3) and zeros.
    static byte[] SingleMacBeacon()
    {
        // The body is version 1, group suite 00-0F-AC-04, one pairwise suite 00-0F-AC-04, one AKM
        // suite 00-0F-AC-02 and capabilities 0; each uint is written low byte first, so 0x04ac0f00
        // lays out as 00 0F AC 04.
        byte[] rsn = Le(1).Concat(BitConverter.GetBytes(0x04ac0f00u)).Concat(Le(1))
            .Concat(BitConverter.GetBytes(0x04ac0f00u)).Concat(Le(1)).Concat(BitConverter.GetBytes(0x02ac0f00u))
            .Concat(Le(0)).ToArray();
        // HT capabilities 6E 11 reads back as 0x116e, and HT information byte 0x07 masked with
        // 0x03 gives offset 3, as the single MAC test asserts.
        byte[] beacon = Beacon(0x4080, 1, Ssid("lab"), Element(3, 11), Element(48, rsn),
            Element(45, 0x6e, 0x11), Element(61, 11, 0x07, 0));
        // Each multipath component is two shorts, four bytes, so the 78 zero pairs plus the two
        // given make 80.
        return beacon.Concat(Le(3, 4, 4, 3)).Concat(new byte[78 * 4]).ToArray();
    }

    static byte[] Gps()
    {
        var b = new byte[49];
        // The expected row reads 1 << 30 here as latitude 45 and -(1 << 30) below as longitude
        // -90.
        Be(1u << 30).CopyTo(b, 5);
        Be(unchecked((uint)-(1 << 30))).CopyTo(b, 9);
        b[29] = 1000 >> 8;
        b[30] = 1000 & 0xff;
        // Read as milliseconds, 90061000 is one day plus 01:01:01, matching the expected time
        // column.
        Be(90061000).CopyTo(b, 31);
        return b;
    }

    static Thread Run(Process p)
    {
        p.Start();
        // The thread is read only after Start, and through the private field t, so renaming that
        // field breaks these tests.
        return Worker(p);
    }

    static Thread Worker(Process p)
    {
        return (Thread)typeof(Process).GetField("t", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p);
    }

    static string[] Convert(uint key, string delimiter, params byte[][] records)
    {
        string input = Path.GetTempFileName(), output = Path.GetTempFileName();
        File.WriteAllBytes(input, records.SelectMany(r => r).ToArray());
        var p = new Process(input, output) { SelectionKey = key, Delimiter = delimiter };
        Run(p).Join();
        Assert.True(p.Complete());
        Assert.False(p.Abend());
        // An empty input reports 0 percent; any input with records must reach 100.
        Assert.Equal(records.Length > 0 ? 100 : 0, p.GetPercentComplete());
        return File.ReadAllLines(output);
    }

    // A capture of many beacons, long enough to be still converting after Start returns.
    static string Beacons()
    {
        byte[] packet = Rec(17, Beacon(0x0080, 0, Ssid("office")));
        string input = Path.GetTempFileName();
        // 100000 copies of one beacon record give 100000 rows when the run is not cancelled, as
        // the last conversion test asserts.
        File.WriteAllBytes(input, Enumerable.Repeat(packet, 100000).SelectMany(r => r).ToArray());
        return input;
    }

    static byte[] FlagsZero(byte[] payload)
    {
        byte[] b = (byte[])payload.Clone();
        // Byte 5 is the flags byte that MacHeader sets to 1; the tests expect no row for a record
        // whose flags are 0.
        b[5] = 0;
        return b;
    }

    [Fact]
    public void SpectrumRecordGivesOneRowAfterTheHeader()
    {
        // Readings divide by 16, so -1440 gives -90; span is 5 readings times stride 4 times 0.05,
        // 1.0 MHz, starting at 2400 MHz, so the center is 2400.5.
        byte[] spectrum = BitConverter.GetBytes(48000u).Concat(Le(4, 5, -20, 800, -1440, -1360, -1120, -1408, -1456)).ToArray();
        string[] rows = Convert(BAG.SK_HEADER | BAG.SK_SPECTRUM | BAG.SK_REFLEVEL | BAG.SK_RESBW, "\t",
            Rec(1, Encoding.ASCII.GetBytes("1.2.0")), Rec(19, spectrum));
        Assert.Equal(new[] {
            "\"Ref Level (dBm)\"\t\"Res BW (kHz)\"\t\"Center Frequency (MHz)\"\t\"Span (MHz)\"\t\"Start Frequency (MHz)\"\t\"Number of Readings\"\t\"Step (MHz)\"\tPower#1 (dBm)",
            "-20\t100\t2400.5000\t1.0000\t2400.0000\t5\t0.2000\t-90\t-85\t-70\t-88\t-91" }, rows);
    }

    [Fact]
    public void SweepSettersKeepTheSweepInsideTheLoadedBand()
    {
        BAG.SpecParms = new SpectrumParms();
        Assert.Equal(-1, BAG.SpecParms.Validate());
        // Steps 12000 to 12400 give a band of 2400 to 2480 MHz at 0.2 MHz per step.
        BAG.ProcessRecord(7, BitConverter.GetBytes(12000u).Concat(BitConverter.GetBytes(12400u)).ToArray(), 8);
        SpectrumParms sp = BAG.SpecParms;
        // The default sweep runs to 2500 MHz, past this 2400-2480 MHz band.
        Assert.Equal(-1, sp.Validate());

        sp.SetCenterFrequency(2470);
        // A 20 MHz sweep centered on 2470 runs 2460 to 2480: 49200 bins start, 400 bins wide.
        Assert.Equal(new uint[] { 49200, 400 }, new[] { sp.StartBin, sp.NumberOfBins });
        Assert.Equal(0, sp.Validate());
        sp.SetSpan(10);
        // The center stays at 2470, so 10 MHz starts at 2465, bin 49300.
        Assert.Equal(new uint[] { 49300, 200 }, new[] { sp.StartBin, sp.NumberOfBins });
        sp.SetStart(2390);
        // 2390 is clamped to the low edge, 2400, and the stop stays at 2475, so the width grows to
        // 1500 bins.
        Assert.Equal(new uint[] { 48000, 1500 }, new[] { sp.StartBin, sp.NumberOfBins });
        sp.SetStop(2600);
        // 2600 is clamped to the high edge, 2480, bin 49600.
        Assert.Equal(new uint[] { 48000, 1600 }, new[] { sp.StartBin, sp.NumberOfBins });
        Assert.Equal(0, sp.Validate());

        sp.StartBin = 47996;
        // 47996 bins is 2399.8 MHz, just below the low edge.
        Assert.Equal(-1, sp.Validate());
    }

    [Fact]
    public void PacketRowsShowSnrOnlyAfterANoiseReading()
    {
        byte[] beacon = Beacon(0x4080, 0, Ssid("office"), Element(3, 6));
        byte[] probe = MacHeader(0x0040, 0).Concat(new byte[] { 0, 4 }).Concat(Encoding.ASCII.GetBytes("home")).ToArray();
        // -1520 sixteenths is -95 dB, so the later beacon's SNR is -60 minus -95, 35; the probe
        // row still shows N/A.
        byte[] noise = Le(-1520).Concat(BitConverter.GetBytes(100u)).ToArray();
        string[] rows = Convert(BAG.SK_HEADER | BAG.SK_PACKET, ";",
            Rec(4, BitConverter.GetBytes(12185u)), Rec(17, beacon), Rec(17, FlagsZero(probe)), Rec(21, noise), Rec(17, beacon), Rec(17, probe));
        Assert.Equal(new[] {
            "\"MAC Address\";\"Channel\";\"SSID\";\"Manufacturer\";\"RSSI (dBm)\";\"SNR (dBm)\";\"Privacy\";\"Ap\"",
            "00-1B-63-01-02-03;6;\"office\";\"" + Apple + "\";-60;\"N/A\";True;True",
            "00-1B-63-01-02-03;6;\"office\";\"" + Apple + "\";-60;35;True;True",
            "00-1B-63-01-02-03;0;\"home\";\"" + Apple + "\";-60;\"N/A\";False;False" }, rows);
    }

    [Fact]
    public void SingleMacRowFollowsTheGpsColumns()
    {
        // Static state carries over between tests, so this run starts from a fresh PacketData.
        BAG.ThisMAC = new PacketData();
        string[] rows = Convert(BAG.SK_SINGLE | BAG.SK_GPSDATE | BAG.SK_GPSTIME | BAG.SK_LATITUDE | BAG.SK_LONGITUDE, ",",
            Rec(16, Gps()), Rec(18, SingleMacBeacon()), Rec(18, FlagsZero(SingleMacBeacon())));
        // The flags-zero copy adds no row, leaving one.
        Assert.Equal(new[] { "10/22/2018,01:01:01,45.00000,-90.00000,00-1B-63-01-02-03,11,\"lab\",\"" + Apple + "\",-60,True,True" }, rows);
        Assert.Equal("CCMP", RSN.GroupCipherSuiteString);
        Assert.Equal(new[] { 0x116e, 11, 3 }, new int[] { HTData.CapabilitiesInfo, HTData.PrimaryChannel, HTData.SecondaryChannelOffset });
    }

    [Fact]
    public void MultipathRowGivesEachComponentsShareOfThePower()
    {
        string[] rows = Convert(BAG.SK_SINGLE_MP, "\t", Rec(18, SingleMacBeacon()));
        string zeros = string.Concat(Enumerable.Repeat("\t0.00", 78));
        // The two nonzero components have equal magnitude, so each gets half, 50.00, and the zero
        // pairs get 0.00.
        Assert.Equal(new[] { "00-1B-63-01-02-03\t11\t\"lab\"\t-60\t50.00\t50.00" + zeros }, rows);
    }

    [Fact]
    public void ManufacturerIsLookedUpByPrefixOrPrintedAsANumber()
    {
        Assert.Equal(Apple, ManID.Lookup(new byte[] { 0x00, 0x1B, 0x63, 0 }));
        Assert.Equal("Cisco Systems, Inc".PadRight(42), ManID.Lookup(new byte[] { 0x00, 0x00, 0x0C, 0 }));
        // An unknown prefix prints its first three bytes as a big-endian number, so 00 00 01 gives
        // 1 and FF FF FE gives 16777214.
        Assert.Equal("1", ManID.Lookup(new byte[] { 0x00, 0x00, 0x01, 0 }));
        Assert.Equal("16777214", ManID.Lookup(new byte[] { 0xFF, 0xFF, 0xFE, 0 }));
    }

    [Fact]
    public void CancelledConversionEndsAbortedWithTheRowsSoFar()
    {
        string input = Beacons(), output = Path.GetTempFileName();
        var p = new Process(input, output) { SelectionKey = BAG.SK_PACKET };
        Thread t = Run(p);
        // Cancel comes straight after Start, while the long capture is still converting, so the
        // run must end aborted with fewer than 100000 rows.
        p.Cancel();
        t.Join();
        Assert.True(p.Complete());
        Assert.True(p.Abend());
        Assert.InRange(File.ReadAllLines(output).Length, 0, 99999);
    }

    [Fact]
    public void EmptyCaptureCompletesWithNoRows()
    {
        Assert.Empty(Convert(BAG.SK_PACKET, "\t"));
    }

    [Fact]
    public void ConvertPressedAgainWhileConvertingIsIgnored()
    {
        string output = Path.GetTempFileName();
        using (var form = new Main())
        {
            form.Controls.Find("tbInFile", true)[0].Text = Beacons();
            form.Controls.Find("tbOutFile", true)[0].Text = output;
            ((CheckBox)form.Controls.Find("cbPacket", true)[0]).Checked = true;
            MethodInfo click = typeof(Main).GetMethod("btnConvert_Click", BindingFlags.NonPublic | BindingFlags.Instance);
            FieldInfo running = typeof(Main).GetField("p", BindingFlags.NonPublic | BindingFlags.Instance);
            click.Invoke(form, new object[] { null, EventArgs.Empty });
            var p = (Process)running.GetValue(form);
            // The second click must leave the same Process in p, and the full row count below
            // shows the first run was neither restarted nor cut short.
            click.Invoke(form, new object[] { null, EventArgs.Empty });
            Assert.Same(p, running.GetValue(form));
            Worker(p).Join();
        }
        Assert.Equal(100000, File.ReadAllLines(output).Length);
    }

    [Fact]
    public void MainWindowIsCreated()
    {
        using (var form = new Main())
            Assert.NotNull(form.Icon);
    }
}
