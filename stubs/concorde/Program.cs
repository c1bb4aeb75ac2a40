// Stand-in for the Concorde TSP solver (concorde.exe), which can't be had here. It takes
// "-o <result> -x -f <problem>", reads the TSPLIB problem (EUC_2D node coordinates, or EXPLICIT
// FULL_MATRIX weights), finds a short tour from node 0 (nearest neighbour, then 2-opt until nothing
// gains) and writes the edge file: "n n", then "from to length" per tour edge, in tour order.
namespace Concorde
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;

    static class Program
    {
        static int Main(string[] args)
        {
            string result = null, problem = null;
            for (int i = 0; i < args.Length; i++)
            {
                // Flags other than -o, such as -x and -f, are skipped, and the edge file is
                // written regardless; Concorde writes an edge file only with -f and otherwise
                // writes the tour as a list of nodes.
                if (args[i] == "-o") result = args[++i];
                else if (!args[i].StartsWith("-")) problem = args[i];
            }
            if (result == null || problem == null)
            {
                Console.Error.WriteLine("usage: concorde -o <result> [-x] [-f] <problem>");
                return 1;
            }
            double[,] length = ReadProblem(File.ReadAllLines(problem));
            int n = length.GetLength(0);
            List<int> tour = ImproveTour(NearestNeighbourTour(length), length);
            using (var writer = new StreamWriter(result))
            {
                writer.WriteLine(n + " " + n);
                for (int i = 0; i < n; i++)
                {
                    int from = tour[i], to = tour[(i + 1) % n];
                    writer.WriteLine(from + " " + to + " " + length[from, to].ToString(CultureInfo.InvariantCulture));
                }
            }
            return 0;
        }

        /// <summary>The lengths between the problem's nodes, numbered 0 to n-1 in file order.</summary>
        static double[,] ReadProblem(string[] lines)
        {
            var keys = new Dictionary<string, string>();
            int n = 0;
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                int colon = line.IndexOf(':');
                if (colon > 0)
                {
                    string key = line.Substring(0, colon).Trim();
                    keys[key] = line.Substring(colon + 1).Trim();
                    if (key == "DIMENSION") n = int.Parse(keys[key]);
                }
                else if (line == "NODE_COORD_SECTION")
                {
                    double[][] nodes = lines.Skip(i + 1).Take(n).Select(l => Numbers(l).Skip(1).ToArray()).ToArray();
                    var length = new double[n, n];
                    for (int a = 0; a < n; a++)
                        for (int b = 0; b < n; b++)
                            length[a, b] = Math.Round(Math.Sqrt(Math.Pow(nodes[a][0] - nodes[b][0], 2) + Math.Pow(nodes[a][1] - nodes[b][1], 2)));
                    return length;
                }
                else if (line == "EDGE_WEIGHT_SECTION" && keys["EDGE_WEIGHT_FORMAT"] == "FULL_MATRIX")
                {
                    double[] weights = lines.Skip(i + 1).SelectMany(Numbers).Take(n * n).ToArray();
                    var length = new double[n, n];
                    for (int k = 0; k < n * n; k++)
                        length[k / n, k % n] = weights[k];
                    return length;
                }
            }
            throw new InvalidDataException("no NODE_COORD_SECTION or FULL_MATRIX EDGE_WEIGHT_SECTION");
        }

        static IEnumerable<double> Numbers(string line)
        {
            return line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
                .TakeWhile(t => t != "EOF").Select(t => double.Parse(t, CultureInfo.InvariantCulture));
        }

        static List<int> NearestNeighbourTour(double[,] length)
        {
            int n = length.GetLength(0);
            var tour = new List<int> { 0 };
            var left = new HashSet<int>(Enumerable.Range(1, n - 1));
            while (left.Count > 0)
            {
                int last = tour[tour.Count - 1];
                int next = left.OrderBy(j => length[last, j]).First();
                tour.Add(next);
                left.Remove(next);
            }
            return tour;
        }

        /// <summary>2-opt: reverses a stretch of the tour while that shortens it.</summary>
        static List<int> ImproveTour(List<int> tour, double[,] length)
        {
            int n = tour.Count;
            bool improved = true;
            while (improved)
            {
                improved = false;
                for (int i = 0; i < n - 1; i++)
                {
                    for (int j = i + 2; j < n; j++)
                    {
                        int a = tour[i], b = tour[i + 1], c = tour[j], d = tour[(j + 1) % n];
                        if (a == d) continue;
                        if (length[a, c] + length[b, d] < length[a, b] + length[c, d] - 1e-9)
                        {
                            tour.Reverse(i + 1, j - i);
                            improved = true;
                        }
                    }
                }
            }
            return tour;
        }
    }
}
