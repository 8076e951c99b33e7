/*
 * Writes edges as a DXF file that holds only an ENTITIES section. Open writes the section header,
 * WriteGraphicalObject appends one LINE per visible edge, and Close writes ENDSEC and the
 * end-of-file tag before closing. Calls must follow that order.
 */
using System.IO;
using SyvoLia.Baseclasses;

namespace PelviNor
{
    public class DXFWriter : DXFFormat
    {
        private StreamWriter writer;

        public DXFWriter()
        {

        }

        /// <summary>
        /// The StreamWriter is created outside the try, so a path that cannot be opened throws
        /// instead of returning false.
        /// </summary>
        public bool Open(string path)
        {
            writer = new StreamWriter(path);
            try
            {
                WriteCodeValuePair("0", tag_sec);
                WriteCodeValuePair("2", tag_entities);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Each step has its own catch, so the writer is still closed when the footer fails.
        /// </summary>
        public void Close()
        {
            try
            {
                WriteCodeValuePair("0", tag_endsec);
                WriteCodeValuePair("0", tag_eof);
            }
            catch
            {
            }
            try
            {
                writer.Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Nothing is written when individual is false.
        /// </summary>
        public void WriteGraphicalObject(ElementList entity, bool individual)
        {
            if (individual)
            {
                foreach (var e in entity)
                    if (e.Value is Edge && ((Edge)e.Value).IsVisible())
                        WriteLineEntity((Edge)e.Value);
            }
        }

        private void WriteLine(string line)
        {
            writer.WriteLine(line);
        }

        private void WriteDouble(double dval)
        {
            writer.WriteLine(dval.ToString(nfi));
        }

        private void WriteInt(int ival)
        {
            writer.WriteLine(ival);
        }

        /// <summary>
        /// Codes are right-aligned in three columns, so '8' is written as '  8'.
        /// </summary>
        private void WriteCodeValuePair(string code, string value)
        {
            writer.WriteLine(code.PadLeft(3));
            writer.WriteLine(value);
        }

        private void WriteCodeValuePair(string code, double value)
        {
            writer.WriteLine(code.PadLeft(3));
            writer.WriteLine(value.ToString(nfi));
        }

        private void WriteLineEntity(Edge e)
        {
            WriteCodeValuePair("0", tag_line);
            if (e.Handle != null)
            {
                WriteCodeValuePair("5", e.Handle);
            }
            // The layer name comes from the edge's Section, which must be set.
            WriteCodeValuePair("8", e.Section.Name);
            WriteCodeValuePair(tag_coord_x, e.Begin.Coord[0]);
            WriteCodeValuePair(tag_coord_y, e.Begin.Coord[1]);
            WriteCodeValuePair(tag_coord_z, e.Begin.Coord[2]);
            WriteCodeValuePair(tag_end_coord_x, e.End.Coord[0]);
            WriteCodeValuePair(tag_end_coord_y, e.End.Coord[1]);
            WriteCodeValuePair(tag_end_coord_z, e.End.Coord[2]);
        }
    }
}
