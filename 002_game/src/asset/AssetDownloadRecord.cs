/*
 * Keeps per-file download state in a binary file made of a long version header followed by entries
 * of name string, hash, and status byte. Read loads the entries into a dictionary and keeps, for
 * each entry, the byte offset where its hash starts. Set can then rewrite hash and status in place
 * or append a new entry at the end. All writes go through one lazily opened FileWriter. Set only
 * marks the record dirty for FlushToDisk, while version changes and Clear flush at once.
 */
using System;
using System.Collections.Generic;
using pure.refactor.serialize;
using pure.utils.debug;
using pure.utils.mathTools;

namespace game.asset {
    internal class AssetDownloadRecord : IDisposable {
        private struct record_slot_t {
            internal HashCode hash;
            internal AssetDownloadStatus status;
            /// <summary>
            /// The position just after the name string. A value of 0 means the entry is not yet in
            /// the file, which is distinct from every real offset because the version header
            /// occupies offset 0.
            /// </summary>
            internal long offset;
        }

        private readonly string _file;
        private bool _dirty;
        private long _version;
        private FileWriter _write;
        private Dictionary<string, record_slot_t> _cacheList = new Dictionary<string, record_slot_t>();

        internal AssetDownloadRecord(string file) {
            _file = file;
        }

        private FileWriter get_writer() {
            return _write ?? (_write = new FileWriter(_file));
        }

        internal AssetDownloadRecord Read() {
            _version = 0;
            _cacheList.Clear();
            _dirty = false;
            read_file();
            return this;
        }

        private void read_file() {
            if (!System.IO.File.Exists(_file)) return;
            using (var reader = new FileReader(_file)) {
                _version = reader.ReadLong();
                while (reader.ByteAvailable()) {
                    var asset = reader.ReadString();
                    var offset = reader.Position;
                    var slot = new record_slot_t { 
                        offset = offset, 
                        hash = reader.ReadHash(),
                        status = (AssetDownloadStatus)reader.ReadByte()
                    };
                    // When a name repeats, the first entry is kept and later ones are only logged.
                    if (_cacheList.ContainsKey(asset)) {
                        GlobalLogger.Error(string.Format("{0} is conflict", asset));
                    }
                    else _cacheList.Add(asset, slot);
                }
            }
        }

        /// <summary>
        /// An unknown name yields the default hash and Idle.
        /// </summary>
        internal void Get(string asset, out HashCode hash, out AssetDownloadStatus status) {
            hash = default(HashCode);
            status = AssetDownloadStatus.Idle;
            record_slot_t slot;
            if (!_cacheList.TryGetValue(asset, out slot)) return;
            hash = slot.hash;
            status = slot.status;
        }

        /// <summary>
        /// Does nothing when the hash and status are unchanged. A new name is appended at the end
        /// of the file, and its offset is taken after the name is written, so the hash and status
        /// bytes always follow the name. A known name is overwritten at its stored offset.
        /// </summary>
        internal void Set(string asset, HashCode hash, AssetDownloadStatus status) {
            record_slot_t slot;
            if (_cacheList.TryGetValue(asset, out slot)) {
                if (slot.hash == hash && slot.status == status) return;
            }
            slot.hash = hash;
            slot.status = status;
            var writer = get_writer();
            //新的文件
            if (slot.offset == 0) {
                writer.Seek(0, System.IO.SeekOrigin.End);
                writer.WriteString(asset);
                slot.offset = writer.Seek(0, System.IO.SeekOrigin.Current);
                _cacheList.Add(asset, slot);
            }
            else {
                writer.Seek(slot.offset, System.IO.SeekOrigin.Begin);
                _cacheList[asset] = slot;
            }
            writer.WriteHash(slot.hash);
            writer.WriteByte((byte)slot.status);
            _dirty = true;
        }

        /// <summary>
        /// An unknown name returns true without being recorded. An entry that is Idle or has a
        /// different hash is rewritten as Idle with the new hash and returns true. Any other status
        /// with a matching hash returns false.
        /// </summary>
        internal bool RequireDownload(string asset, HashCode hash) {
            record_slot_t slot;
            if (!_cacheList.TryGetValue(asset, out slot))
                return true;
            if (slot.status == AssetDownloadStatus.Idle || slot.hash != hash) {
                Set(asset, hash, AssetDownloadStatus.Idle);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Flushes only when Set has changed something since the last flush.
        /// </summary>
        internal void FlushToDisk() {
            if (!_dirty) return;
            _dirty = false;
            if (_write == null) return;
            _write.Flush(true);
        }

        internal long version {
            get { return _version; }
            // Setting an equal value writes nothing. Otherwise the new value is written over the
            // header and flushed at once.
            set {
                if (_version == value) return;
                _version = value;
                var writer = get_writer();
                writer.Seek(0, System.IO.SeekOrigin.Begin);
                writer.WriteLong(_version);
                writer.Flush(true);
            }
        }

        /// <summary>
        /// Truncates the file to just a zero version header and drops every cached entry.
        /// </summary>
        public void Clear() {
            _cacheList.Clear();
            _version = 0;
            var writer = get_writer();
            writer.SetLength(0);
            writer.Seek(0, System.IO.SeekOrigin.Begin);
            writer.WriteLong(0);
            writer.Flush(true);
        }

        /// <summary>
        /// Shared by Dispose and the finalizer. It flushes pending writes and then closes the
        /// writer.
        /// </summary>
        private void do_dispose() {
            if (_dirty) {
                _dirty = true;
                if (_write != null) _write.Flush(true);
            }
            if (_write != null) _write.Dispose();
            _write = null;
        }

        ~AssetDownloadRecord() {
            do_dispose();
        }

        public void Dispose() {
            do_dispose();
            GC.SuppressFinalize(this);
        }

    }
}
