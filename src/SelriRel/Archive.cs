/*
 * Loads a DS1000Z firmware archive into memory, checks that it is consistent, and can write it
 * back out. The file starts with a 40-byte header holding the device name and version string. A
 * table of 60-byte entries follows, one per embedded file, and it ends with an entry whose first
 * byte is zero. Archive reads the whole table through the ArchivePart constructors before calling
 * setPayload on each part, because the payloads follow the table in the same stream. Failed checks
 * are reported through SelriRel.addLogMessage or addErrorMessage instead of being thrown. Edits
 * made in a part's viewer come back through ArchivePart.doUpdate, and writeToFile then recomputes
 * positions and checksums.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;


namespace SelriRel
{
    public class Archive
    {         
        public int startPos;
        public int fileLen;
        public int i;
        public string deviceName;
        public string versionString;
        public int nArchParts;
        /// <summary>
        /// Holds 20 slots while reading and is trimmed to nArchParts by Array.Resize once reading
        /// stops.
        /// </summary>
        public ArchivePart[] archiveParts = new ArchivePart[20];
        /// <summary>
        /// Raw archive header: bytes 0-15 hold the device name and bytes 16-31 the version string,
        /// both zero-padded; writeToFile writes it out as held, including any change made by
        /// setNewVersion.
        /// </summary>
        public byte[] header = new byte[40];
        public string fileName = "/sys/footer";
        /// <summary>
        /// Expected total file size: starts at the 40-byte header and grows by 60 plus fileLen for
        /// each table entry read.
        /// </summary>
        public int totLen = 40;

        public Archive(string fileName_)
        {
            fileName = fileName_;
            // The whole file is read into memory so the table pass and the payload pass can share
            // one sequential stream.
            MemoryStream fs = new MemoryStream(File.ReadAllBytes(fileName));

            fs.Read(header, 0, 40);

            deviceName = Encoding.Default.GetString(header, 0, 16).Trim('\0');
            // Any other device name leaves nArchParts at zero and versionString unset.
            if (!deviceName.Equals("DS1000Z"))
            {
                //exit the constructor if the file is not for DS1000Z.
                fs.Close();
                return;
            }

            versionString = Encoding.Default.GetString(header, 16, 16).Trim('\0');
            nArchParts = 0;
            // Reads table entries until the footer entry or the twentieth entry; afterwards the
            // stream sits right after the last entry, where the first payload starts.
            while (nArchParts < 20)
            {                
                archiveParts[nArchParts] = new ArchivePart(fs);
                // Example: two 100-byte files and an 8-byte footer give 40 + 160 + 160 + 68 = 428.
                totLen += archiveParts[nArchParts].fileLen + 60;
                if (nArchParts>0)
                {
                    // Each entry should start where the previous one ends; a gap or overlap is
                    // only reported, since payloads are read sequentially and not by startPos.
                    if(archiveParts[nArchParts - 1].startPos + archiveParts[nArchParts - 1].fileLen != archiveParts[nArchParts].startPos)
                    {
                        SelriRel.addErrorMessage(string.Format("{0}: Non adjacent files. Previous position + file length: {1} current position:{2}",
                            archiveParts[nArchParts].fileName,
                            archiveParts[nArchParts - 1].startPos + archiveParts[nArchParts - 1].fileLen,
                            archiveParts[nArchParts].startPos));
                    }
                }
                // The footer is counted before leaving the loop so it stays in the trimmed array
                // as the last part.
                if (archiveParts[nArchParts].isFooter)
                {
                    nArchParts++;
                    break;
                }
                nArchParts++;
            }
            Array.Resize(ref archiveParts, nArchParts);

            // Payloads are consumed in table order from the current stream position; setPayload
            // also runs the per-part length and CRC checks.
            for (int i=0;i<nArchParts;i++)
            {
                archiveParts[i].setPayload(fs);
                if(!archiveParts[i].isFooter)
                {
                    // setPayload formats each non-footer part's version number like the header
                    // string, so the two can be compared as text.
                    if(versionString.Equals(archiveParts[i].versionString))
                    {
                        SelriRel.addLogMessage(string.Format("{0}: FW version. FAT:{1} file:{2}",
                            archiveParts[i].fileName,
                            versionString,
                            archiveParts[i].versionString));
                    }
                    else
                    {
                        SelriRel.addErrorMessage(string.Format("{0}: Inconsistent FW version. FAT:{1} file:{2}",
                            archiveParts[i].fileName,
                            versionString,
                            archiveParts[i].versionString));
                    }
                }
            }

            // Equal only when the table accounts for every byte of the file, with nothing left
            // after the last payload.
            if(totLen == fs.Length)
            {
                SelriRel.addLogMessage(string.Format("{0}: Total file size. File:{1} FAT:{2}",
                    fileName,
                    fs.Length,
                    totLen));
            }
            else
            {
                SelriRel.addErrorMessage(string.Format("{0}: Inconsistent total file size. File:{1} FAT:{2}",
                    fileName,
                    fs.Length,
                    totLen));
            }

            fs.Close();
        }
        /// <summary>
        /// There is no bounds check; valid indexes run from 0 to nArchParts - 1, and the last one
        /// is the footer when a footer was found.
        /// </summary>
        public ArchivePart getArchivePart(int archPartNum)
        {
            return archiveParts[archPartNum];
        }
        /// <summary>
        /// Positions are recalculated from the current rawData lengths so the payloads are packed
        /// back to back; with 3 parts, for example, the first payload starts at 40 + 3*60 = 220.
        /// The length at entry offset 32 is written as stored, and ArchivePart.doUpdate keeps it in
        /// step after edits.
        /// </summary>
        public void writeToFile(string outfilename)
        {
            //write the FAT
            int curPos = 40+nArchParts*60;
            FileStream outFs = new FileStream(outfilename, FileMode.Create);
            outFs.Write(header, 0, header.Length);            

            //write the file positions and checksums
            for (int i=0;i<nArchParts;i++)
            {
                // Entry offset 36 gets the payload start and offset 40 the CRC-32 of the whole
                // payload, so any version bytes changed by setNewVersion are covered.
                Array.Copy(BitConverter.GetBytes(curPos), 0, archiveParts[i].header, 36, 4);
                curPos += archiveParts[i].rawData.Length;                
                uint crc = Crc32.Compute(archiveParts[i].rawData);
                Array.Copy(BitConverter.GetBytes(crc), 0, archiveParts[i].header, 40, 4);
                outFs.Write(archiveParts[i].header, 0, archiveParts[i].header.Length);                
            }
            //write the payload
            for (int i = 0; i < nArchParts; i++)
            {
                // Payloads go out in the same order their positions were assigned, so each lands
                // at its recorded start.
                outFs.Write(archiveParts[i].rawData, 0, archiveParts[i].rawData.Length);
            }
            outFs.Flush();
            outFs.Close();
        }
        public void showHex()
        {            
            // Shows the archive file as it is on disk, not the in-memory edits.
            HexViewer archiveHex = new HexViewer(File.ReadAllBytes(fileName));
            archiveHex.Text = fileName;
            archiveHex.Show();
        }
        /// <summary>
        /// Takes over another loaded archive's version. Its version string goes into header bytes
        /// 16-31 as UTF-8, zero-padded or cut to 16 bytes. Its footer part replaces this one, and
        /// the numeric form goes into bytes 16-19 of every other part's payload. The numeric form
        /// drops the dots, so 01.02.03.04.05 becomes 102030405. The in-payload CRC at offset 0
        /// needs no update because it covers only bytes from offset 24 on.
        /// </summary>
        public void setNewVersion(Archive newArchive)
        {
            versionString = newArchive.versionString;
            byte[] ver = UTF8Encoding.UTF8.GetBytes(versionString);
            Array.Resize(ref ver, 16);
            Array.Copy(ver, 0, header, 16, 16);
            // Parse throws unless only digits remain after the dots are removed.
            uint newVer = UInt32.Parse(versionString.Replace(".", ""));
            byte[] newVerBytes = BitConverter.GetBytes(newVer);
            //set the footer from the new file.            
            archiveParts[nArchParts-1] = newArchive.archiveParts[newArchive.nArchParts-1];
            // The last slot holds the footer, which is now the object shared with newArchive, so
            // it is skipped here.
            for (int i=0;i< nArchParts-1;i++) //update the version number in all the files but the footer
            {
                Array.Copy(newVerBytes, 0, archiveParts[i].rawData, 16, 4);
            }
        }
    }
    /// <summary>
    /// One table entry and its payload. The 60-byte header holds the name in bytes 0-31, the
    /// payload length at 32, its start at 36 and its CRC-32 at 40. A non-footer payload opens with
    /// a 24-byte block: body CRC-32 at 0, a type word at 4, body length at 8 and version at 16. The
    /// body follows at payloadBodyPos. Viewers reach this class through Parent and hand edits back
    /// via doUpdate.
    /// </summary>
    public class ArchivePart:Parent
    {
        public byte[] rawData;
        public int startPos;
        public int fileLen;
        public int fileType;
        /// <summary>
        /// Counted by findLZMAParts; extractFileThread decompresses only when the count is exactly
        /// 1.
        /// </summary>
        public int numLzmaParts=0;
        public uint crc32FAT;
        public uint crc32Part;
        public uint crc32PartHeader;
        public uint crc32PartPayload;
        public string versionString;
        public byte[] header = new byte[60];
        public string fileName = "/sys/footer";
        public int payloadBodyPos = 0x18;
        /// <summary>
        /// Cleared only when the first name byte is non-zero, so an entry with an empty name is
        /// treated as the footer.
        /// </summary>
        public bool isFooter = true;
        private Form visualization;

        /// <summary>
        /// Reads exactly one 60-byte entry from the current position; the payload is read later by
        /// setPayload.
        /// </summary>
        public ArchivePart(Stream inStream)
        {                        
            inStream.Read(header, 0, 60);
            fileLen = (int)BitConverter.ToUInt32(header, 32);
            startPos = (int)BitConverter.ToUInt32(header, 36);
            fileType = (int)BitConverter.ToUInt32(header, 4);
            if (header[0] != 0)
            {
                isFooter = false;
                fileName = Encoding.Default.GetString(header, 0, 32).Trim('\0');
            }                                       
        }
        /// <summary>
        /// Must be called after the whole table is read, with the stream at this part's payload; it
        /// reads fileLen bytes. A footer payload is stored without any checks.
        /// </summary>
        public void setPayload(Stream inStream)
        {
            rawData = new byte[fileLen];
            inStream.Read(rawData, 0, fileLen);            
            if(isFooter)
            {
                return;
            }
            // Example: a stored 102030405 is zero-padded to ten digits and shown as
            // 01.02.03.04.05.
            versionString = string.Format("{0:00\\.00\\.00\\.00\\.00}", BitConverter.ToUInt32(rawData, 16));
            int fileBodyLen = (int)BitConverter.ToUInt32(rawData, 8);
            // The body length at payload offset 8 plus the 24-byte block should equal the table
            // length.
            if (fileBodyLen + payloadBodyPos == fileLen)
            {
                SelriRel.addLogMessage(string.Format("{0}: File length FAT:{1} file header:{2}",
                    fileName,
                    fileLen,
                    fileBodyLen + payloadBodyPos));
            }
            else
            {
                SelriRel.addErrorMessage(string.Format("{0}: Inconsistent File length FAT:{1} file header:{2}",
                    fileName,
                    fileLen,
                    fileBodyLen + payloadBodyPos));
            }
            if (rawData[payloadBodyPos] == 0x5D) //found the LZMA properties header - so we have one or more compressed streams
            {
                // Returns the offset where the last LZMA stream ends; a match with fileLen means
                // the streams fill the body exactly.
                int compFileLen = findLZMAParts();
                SelriRel.addLogMessage(string.Format("{0}: Found {1} LZMA parts.",
                    fileName,
                    numLzmaParts));
                if (compFileLen == fileLen)
                {
                    SelriRel.addLogMessage(string.Format("{0}: Compressed file length FAT:{1:X8} LZMA header:{2:X8}",
                        fileName,
                        fileLen,
                        compFileLen));
                }
                else
                {
                    SelriRel.addErrorMessage(string.Format("{0}: Inconsistent compressed file length FAT:{1:X8} LZMA header:{2:X8}",
                        fileName,
                        fileLen,
                        compFileLen));
                }
            }
            // The table CRC covers the whole payload, including the 24-byte block.
            crc32FAT = BitConverter.ToUInt32(header, 40);
            crc32Part = Crc32.Compute(rawData);

            if(crc32FAT == crc32Part)
            {
                SelriRel.addLogMessage(string.Format("{0}: Checksum FAT:{1:X8} computed:{2:X8}",
                    fileName,
                    crc32FAT,
                    crc32Part));
            }
            else
            {
                SelriRel.addErrorMessage(string.Format("{0}: Inconsistent checksums. FAT:{1:X8} computed:{2:X8}",
                    fileName,
                    crc32FAT,
                    crc32Part));
            }

            // The in-payload CRC covers only the body after the 24-byte block.
            crc32PartHeader = BitConverter.ToUInt32(rawData, 0);
            crc32PartPayload = Crc32.Compute(rawData,payloadBodyPos, fileLen - payloadBodyPos);

            if (crc32PartHeader == crc32PartPayload)
            {
                SelriRel.addLogMessage(string.Format("{0}: Checksum file header:{1:X8} computed:{2:X8}",
                    fileName,
                    crc32PartHeader,
                    crc32PartPayload));
            }
            else
            {
                SelriRel.addErrorMessage(string.Format("{0}: Inconsistent checksums. File header:{1:X8} computed:{2:X8}",
                    fileName,
                    crc32PartHeader,
                    crc32PartPayload));
            }
        }
        /// <summary>
        /// Walks consecutive LZMA streams, each with a 13-byte header whose bytes 9-12 give the
        /// compressed length. Example: for a 137-byte payload holding one 100-byte stream, curPos
        /// 24 reads 100 at offset 33. It then moves to 24 + 100 + 13 = 137, and the loop ends after
        /// one part.
        /// </summary>
        private int findLZMAParts()
        {
            int curPos = payloadBodyPos;
            while (curPos < rawData.Length)//find compressed parts The header of each part has the size.
            {
                uint curLen = BitConverter.ToUInt32(rawData, curPos + 9);
                curPos = curPos + (int)curLen + 13;
                numLzmaParts++;
            }
            return curPos;
        }
        /// <summary>
        /// A viewer that is still open is reused. A footer gets a plain HexViewer with no parent,
        /// so its edits are never handed back. Other payloads get a viewer that is given this part
        /// and reports edits through doUpdate.
        /// </summary>
        public void showHex()
        {
            if (visualization != null && !visualization.IsDisposed)
            {
                //pressed the button before closing the previous visualization
                //do not need to create a new one
                return;
            }
            if(isFooter)
            {
                HexViewer footerHex = new HexViewer(rawData);
                footerHex.Text = fileName;
                this.visualization = footerHex;
                visualization.Show();
                return;
            }
            if(fileName.Contains("SparrowBootloader"))
            {
                SBformatViewer sbViewer = new SBformatViewer(ref rawData, this);
                sbViewer.Text = fileName;
                this.visualization = sbViewer;
                visualization.Show();
                return;
            }
            ArchivePartViewer rawDataHex = new ArchivePartViewer(ref rawData, this);
            rawDataHex.Text = fileName;
            this.visualization = rawDataHex;
            visualization.Show();
        }
        /// <summary>
        /// Refreshes only the table CRC at header offset 40; ArchivePartViewer.putContent rewrites
        /// the in-payload CRC before its edits arrive here.
        /// </summary>
        public void updateCRCs()
        {
            crc32Part = Crc32.Compute(rawData);
            byte[] crc = BitConverter.GetBytes(crc32Part);
            Array.Copy(crc, 0, header, 40, 4);
        }
        /// <summary>
        /// Runs the export on a new thread and returns at once; failures appear as a message box
        /// raised from that thread.
        /// </summary>
        public void extractFile(string outFolder)
        {
            Thread t = new Thread(() => extractFileThread(outFolder));
            t.Start();
        }
        public void extractFileThread(string outFolder)
        {
            try
            {
                // Forward slashes in the stored name become backslashes, and any path that
                // resolves outside outFolder, such as a name with .. segments, is rejected.
                string outPath = outFolder + fileName.Replace('/', '\\');
                string baseFull = Path.GetFullPath(outFolder + Path.DirectorySeparatorChar);
                string outFull = Path.GetFullPath(outPath);
                if (!outFull.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase))
                {
                    throw new InvalidDataException(string.Format("{0}: File name points outside the output folder.", fileName));
                }
                Directory.CreateDirectory(Path.GetDirectoryName(outPath));
                // A single LZMA stream is decompressed into outPath, and the still-compressed body
                // is then saved alongside it with a .7z suffix; in every other case the body is
                // written to outPath as it is.
                if (numLzmaParts == 1) //decompress
                {
                    FileStream outDecFs = new FileStream(outPath, FileMode.Create);
                    MemoryStream inFs = new MemoryStream(rawData, payloadBodyPos, rawData.Length - payloadBodyPos);
                    Compresser.decompress(inFs, outDecFs);
                }
                FileStream outFs = new FileStream(outPath + (numLzmaParts == 1 ? ".7z" : ""), FileMode.Create);
                BinaryWriter bw = new BinaryWriter(outFs);
                // The footer is written whole, plus a text file listing it as unsigned 32-bit
                // values read with BitConverter, one per line.
                if (isFooter)
                {
                    bw.Write(rawData);
                    FileStream outInt32 = new FileStream(outPath + ".int32", FileMode.Create);
                    StreamWriter sw = new StreamWriter(outInt32);
                    for (int i=0;i<rawData.Length;i+=4)
                    {
                        sw.WriteLine(BitConverter.ToUInt32(rawData, i));
                    }
                    sw.Flush();
                    outInt32.Close();
                }
                else
                {
                    bw.Write(rawData, payloadBodyPos, rawData.Length - payloadBodyPos);
                }
                outFs.Flush();
                outFs.Close();
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Takes the rebuilt payload from a viewer and updates the length at header offset 32 and
        /// the table CRC, so writeToFile writes a consistent entry.
        /// </summary>
        public void doUpdate(byte []rawData_)
        {
            rawData = rawData_;
            fileLen = rawData.Length;
            Array.Copy(BitConverter.GetBytes(fileLen), 0, header, 32, 4);
            updateCRCs();
        }
        public void refreshScreen()
        {

        }
    }          
    /// <summary>
    /// Hex view of a non-footer payload that decodes its 24-byte block and shows, and edits, only
    /// the body after it.
    /// </summary>
    class ArchivePartViewer:HexViewer
    {
        public ArchivePartViewer()
        {
        }
        public ArchivePartViewer(ref byte[] rawData_, Parent ourParent_) :base(ref rawData_, ourParent_) 
        {                                                     
        }
        /// <summary>
        /// Appends the decoded block at linePos; the lines skipped by the linePos increments stay
        /// null until refreshScreen shows them as empty text.
        /// </summary>
        public override void showPartHeader()
        {
            lines[linePos++] = "Header:";
            displayHexCode(ref lines, ref linePos, rawData, 0, 24);
            // Grows the buffer when the hex dump filled it, since the fixed lines below are
            // written without further checks.
            if (linePos >= lines.Length)
            {// need more lines;
                Array.Resize(ref lines, lines.Length + 1024);
            }
            linePos++;
            lines[linePos++] = string.Format("Checksum: {0} ({1})", BitConverter.ToString(rawData, 0, 4).Replace("-", " "), BitConverter.ToUInt32(rawData, 0));
            lines[linePos++] = string.Format("Type:     {0} ({1}) {2}", BitConverter.ToString(rawData, 4, 4).Replace("-", " "), BitConverter.ToUInt32(rawData, 4),decodeFileType(rawData[4]));
            lines[linePos++] = string.Format("Length:   {0} ({1})", BitConverter.ToString(rawData, 8, 4).Replace("-", " "), BitConverter.ToUInt32(rawData, 8));
            lines[linePos++] = string.Format("Unknown:  {0} ({1})", BitConverter.ToString(rawData, 12, 4).Replace("-", " "), BitConverter.ToUInt32(rawData, 12));
            lines[linePos++] = string.Format("Version:  {0} ({1:00\\.00\\.00\\.00\\.00})", BitConverter.ToString(rawData, 16, 4).Replace("-", " "), BitConverter.ToUInt32(rawData, 16));
            lines[linePos++] = string.Format("Unknown:  {0} ({1})", BitConverter.ToString(rawData, 20, 4).Replace("-", " "), BitConverter.ToUInt32(rawData, 20));
            linePos += 2;
            lines[linePos++] = "File content:";
        }
        public override void getContent()
        {
            showPartHeader();
            // Body only, so the payload must be at least 24 bytes long.
            processedData = new byte[rawData.Length-24];
            Array.Copy(rawData, 24, processedData, 0, rawData.Length - 24);
            // Shown so it can be compared with the checksum stored at offset 0.
            uint crc = Crc32.Compute(processedData);
            lines[linePos++] = string.Format("Checksum {0}", BitConverter.ToString(BitConverter.GetBytes(crc)).Replace("-", " "));
            displayHexCode(ref lines, ref linePos, processedData, 0, processedData.Length);
            Array.Resize(ref lines, linePos);
            contentLoaded = true;
        }
        /// <summary>
        /// Rebuilds the payload from an edited body. It resizes rawData to body + 24, stores the
        /// body length at offset 8 and the body CRC-32 at offset 0, then redraws. Bytes 4-7 and
        /// 12-23 carry over from the old payload.
        /// </summary>
        public override void putContent()
        {
            Array.Resize(ref rawData, processedData.Length + 24);
            Array.Copy(processedData, 0, rawData, 24, processedData.Length);
            Array.Copy(BitConverter.GetBytes(processedData.Length), 0, rawData, 8, 4);
            uint crc = Crc32.Compute(processedData);
            byte[] crcBytes = BitConverter.GetBytes(crc);
            Array.Copy(crcBytes, rawData, 4);
            // When bit 0 of the type is set but the body no longer starts with 5D 00 00 80, the
            // bit is cleared so the stored type matches the body.
            if ((rawData[4] & 0x1) == 1 && !BitConverter.ToString(processedData, 0, 4).ToUpper().Equals("5D-00-00-80"))
            {
                rawData[4] = (byte)(rawData[4] & 0xFE); //No compression should be used.
            }
            // Only a starting size; displayHexCode grows the buffer as needed.
            lines = new String[0x18];
            linePos = 0;
            showPartHeader();            
            displayHexCode(ref lines, ref linePos, processedData, 0, processedData.Length);
            Array.Resize(ref lines, linePos);
        }
        public string decodeFileType(byte fileType)
        {
            if((fileType&1)==1)
            {
                return "Requires decompression";
            }
            return "";
        }
    }
}
