/*
 * Writes a file either directly or, in atomic mode, to a side file that Move copies over the
 * target and then deletes. The stream opens in the constructor and Move closes it, so all writes
 * must come before Move.
 */
using System;
using System.IO;

namespace  pure.net.http {
  public class FileAccessor : IDisposable {
    private readonly bool       _atomic;
    private readonly string     _path;
    private readonly string     _src;
    private          bool       _done;
    private          FileStream _stream;

    public FileAccessor(string path, bool atomic) {
      _atomic    = atomic;
      _path      = path;
      // In atomic mode the target stays untouched until Move.
      _src       = atomic ? path + ".temp_cache" : path;
      // OpenOrCreate keeps existing bytes, so only SetLength trims old content past the written
      // end.
      _stream    = new FileStream(_src, FileMode.OpenOrCreate, FileAccess.Write);
    }

    public Stream GetStream() {
      return _stream;
    }

    public long Seek(long offset, SeekOrigin origin) {
      return _stream.Seek(offset, origin);
    }

    public void SetLength(long value) {
      _stream.SetLength(value);
    }

    public void Write(byte[] array, int offset, int count) {
      _stream.Write(array, offset, count);
    }

    public void Move() {
      close_stream();
      // Later calls do nothing beyond closing.
      if (_done) return;
      _done = true;
      if (!_atomic) return;

      // Overwrite lets this replace an existing target.
      File.Copy(_src, _path, true);
      File.Delete(_src);
    }

    private void close_stream() {
      if (_stream != null) {
        _stream.Close();
        _stream = null;
      }
    }

    public void Dispose() {
      close_stream();
    }
  }
}
