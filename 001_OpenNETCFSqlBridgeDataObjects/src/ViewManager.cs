using System.Collections.Generic;
using OpenNETCF.IO;

namespace OpenNETCF.SqlBridge.DataObjects
{
    /// <summary>
    /// Hands out the named shared-memory views that records travel through. Each GetView gives the
    /// view from its start, so a Get command writes its records from offset 0 and a Set command reads
    /// the record the client wrote there; the number identifies the view until ReleaseView.
    /// </summary>
    public static class ViewManager
    {
        static readonly object s_lock = new object();
        static readonly Dictionary<string, int> s_numbers = new Dictionary<string, int>();
        static readonly Dictionary<int, MemoryMappedFile> s_views = new Dictionary<int, MemoryMappedFile>();
        static int s_lastNumber;

        public static int GetView(string name, out MemoryMappedFile view)
        {
            lock (s_lock)
            {
                int number;
                if (s_numbers.TryGetValue(name, out number))
                    s_views[number].Close();
                else
                {
                    number = ++s_lastNumber;
                    s_numbers.Add(name, number);
                }
                view = MemoryMappedFile.CreateInMemoryMap(name);
                s_views[number] = view;
                return number;
            }
        }

        /// <summary>Closes the view; false when no view has that number.</summary>
        public static bool ReleaseView(int viewNumber)
        {
            lock (s_lock)
            {
                MemoryMappedFile view;
                if (!s_views.TryGetValue(viewNumber, out view))
                    return false;
                view.Close();
                s_views.Remove(viewNumber);
                foreach (KeyValuePair<string, int> pair in s_numbers)
                    if (pair.Value == viewNumber)
                    {
                        s_numbers.Remove(pair.Key);
                        break;
                    }
                return true;
            }
        }
    }
}
