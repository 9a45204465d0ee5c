/*
 * Acts as the process-wide hub between the phone service and the UI. A lazily built singleton
 * opens the service host and keeps a FIFO of commands that the phone polls for, the phone's map
 * list, and the set of local files the phone may fetch. When a phone connects, POI and track data
 * are cleared and three list requests are queued. The phone then pulls commands one at a time,
 * answers through the upload methods, and reads map files chunk by chunk. Changes to the queue and
 * the map list raise notifications for bound counters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TrailMapManager.Communication;

namespace TrailMapManager.Common
{
    public class CommunicationManager : BaseViewLogic
    {
        private static object staticLockObject = new object();

        private ObservableCollection<MapInformation> _maps;
        private Queue<TrailCommand> _commandQueue;
        /// <summary>
        /// Holds the paths registered by AddMapToUpload; GetFileSegment refuses any path not in
        /// this set.
        /// </summary>
        private HashSet<string> _mapFilesToUpload = new HashSet<string>();
        private string _phoneName;
        private static CommunicationManager _instance;
        private System.ServiceModel.ServiceHost host;

        public int PendingCommandsCount
        {
            get { return CommandQueue.Count; }
        }

        public ObservableCollection<MapInformation> Maps
        {
            get
            {
                if (_maps == null)
                {
                    _maps = new ObservableCollection<MapInformation>();
                    // The handler is hooked once, when the collection is created, so every add,
                    // remove or clear updates bindings to MapsCount.
                    _maps.CollectionChanged += (s, args) => NotifyPropertyChanged("MapsCount");
                }
                return _maps;
            }
        }

        public int MapsCount
        {

            get
            {
                if (Maps != null)
                    return Maps.Count;
                return 0;
            }
        }

        public Queue<TrailCommand> CommandQueue
        {
            get
            {
                if (_commandQueue == null)
                {
                    _commandQueue = new Queue<TrailCommand>();
                }
                return _commandQueue;
            }
        }

        public string PhoneName
        {
            get { return _phoneName; }
            set
            {
                _phoneName = value;
                NotifyPropertyChanged("PhoneName");
            }
        }

        public static CommunicationManager Instance
        {
            get
            {
                // The lock makes creation and Init run only once, even when several first calls
                // arrive together; a service call that arrives while Init is still running waits
                // here until Init returns.
                lock (staticLockObject)
                {
                    if (_instance == null)
                    {
                        _instance = new CommunicationManager();
                        _instance.Init();
                    }

                    return _instance;
                }
            }
        }

        private CommunicationManager()
        {
            
        }

        private void Init()
        {
            host = new System.ServiceModel.ServiceHost(typeof(TrailMapCommunication));
            try
            {
                // The rule is looked up by name first so that repeated starts do not add duplicate
                // rules; the netsh output is matched as plain text.
                var commandOutput = RunCMD.Run("netsh", @"advfirewall firewall show rule name=""TrailMapManager""");
      
                if(!commandOutput.Contains("TrailMapManager"))
                {
                    RunCMD.Run("netsh", @"advfirewall firewall add rule name=""TrailMapManager"" dir=in action=allow protocol=TCP localport=12345");
                }

                // Any failure in this block, including the netsh calls, is shown in a message box
                // and leaves the host unopened; the singleton is still returned.
                host.Open();
            }
            catch(Exception e)
            {
                InvokeOnMainThread(() => System.Windows.MessageBox.Show("The phone service could not be started: " + e.Message, "TrailMapManager"));
            }
        }

        internal bool NewConnection(string phoneName, long maxSpace, long freeSpace)
        {
            PhoneName = phoneName;
            // Data from the previous phone is dropped before the three list requests are queued,
            // and the method returns true in every case.
            Poi.PoiManager.Instance.ClearAll();
            Track.TrailTrackManager.Instance.ClearAll();
            CommandQueue.Enqueue(new TrailCommand() { Type = CommandType.GetMapList });
            CommandQueue.Enqueue(new TrailCommand() { Type = CommandType.GetPoiList });
            CommandQueue.Enqueue(new TrailCommand() { Type = CommandType.GetTrackList });
            NotifyPropertyChanged("PendingCommandsCount");
            return true;
        }

        public void AddNewCommandToQueue(TrailCommand command)
        {
            CommandQueue.Enqueue(command);
            NotifyPropertyChanged("PendingCommandsCount");
        }

        internal void AddMapList(List<MapInformation> maps)
        {
            Maps.Clear();
            foreach (var map in maps)
            {
                Maps.Add(map);
            }
        }

        internal TrailCommand GetNewCommand()
        {
            // Returns null when nothing is pending, so callers must handle null.
            if (CommandQueue.Count > 0)
            {
                var cmd = CommandQueue.Dequeue();
                NotifyPropertyChanged("PendingCommandsCount");
                return cmd;
            }
            return null;
        }

        public void AddMapToUpload(string fileName)
        {
            // The HashSet ignores a repeated path, but a download command is queued on every call.
            // FileName is the text after the last backslash, so C:\maps\alps.map gives alps.map.
            _mapFilesToUpload.Add(fileName);
            AddNewCommandToQueue(new DownloadMapCommand() { ServerFilePath = fileName, Type = CommandType.DownloadMap, FileName = fileName.Split((@"\").ToArray(), StringSplitOptions.RemoveEmptyEntries).Last() });
        }

        internal FileTransferSegment GetFileSegment(FileTransferSegmentRequest request)
        {
            // Only paths registered through AddMapToUpload can be read; any other path throws
            // UnauthorizedAccessException.
            if (!_mapFilesToUpload.Contains(request.FilePath))
            {
                throw new UnauthorizedAccessException("Not a map file to upload: " + request.FilePath);
            }
            using (var fileStream = new System.IO.FileStream(request.FilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                FileTransferSegment segment = new FileTransferSegment { Buffer = new byte[request.Length], ServerFilePath = request.FilePath, FileName = fileStream.Name.Split((@"\").ToArray(), StringSplitOptions.RemoveEmptyEntries).Last() };
                fileStream.Seek(request.StartIndex, System.IO.SeekOrigin.Begin);
                // A short read marks the segment finished; Length holds the number of bytes read,
                // while Buffer keeps the requested size. For example, with a 1000-byte file,
                // StartIndex 900 and Length 256 read 100 bytes, so isFinish is true and Length is
                // 100.
                var nbBytesRead = fileStream.Read(segment.Buffer, 0, request.Length);
                if (nbBytesRead != request.Length)
                {
                    segment.isFinish = true;
                }
                segment.Length = nbBytesRead;
                segment.StartIndex = request.StartIndex;
                fileStream.Close();
                return segment;
            }
        }
    }
}
