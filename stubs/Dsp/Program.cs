// Stand-in for the DSP, run by hand: writes the samples given as arguments into the Weld Monitoring
// Module's DSP view (folder OPENNETCF_IPC_DIR) with DspStandIn.
//   Dsp RATE [--aux] I,V,W,G[xCOUNT] ...     e.g.  Dsp 1000 200,25,300,35x1000 220,27,320,40x1000
// Each I,V,W,G is one sample (current A, voltage V, wire speed in/min, gas flow ft3/h, or the aux
// sensor with --aux), repeated COUNT times.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Dsp
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Dsp RATE [--aux] I,V,W,G[xCOUNT] ...");
                return 2;
            }
            int rate = int.Parse(args[0], CultureInfo.InvariantCulture);
            int aux = 0;
            List<float[]> samples = new List<float[]>();
            for (int a = 1; a < args.Length; a++)
            {
                if (args[a] == "--aux")
                {
                    aux = 1;
                    continue;
                }
                string[] repeat = args[a].Split('x');
                string[] values = repeat[0].Split(',');
                float[] sample = new float[4];
                for (int i = 0; i < 4; i++)
                    sample[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
                int count = repeat.Length > 1 ? int.Parse(repeat[1], CultureInfo.InvariantCulture) : 1;
                for (int i = 0; i < count; i++)
                    samples.Add(sample);
            }
            using (DspStandIn dsp = new DspStandIn())
            {
                bool taken = dsp.Write(rate, aux, samples);
                Console.Error.WriteLine(taken ? "Dsp: {0} samples taken" : "Dsp: a buffer was not taken ({0} samples given)", samples.Count);
                return taken ? 0 : 1;
            }
        }
    }
}
