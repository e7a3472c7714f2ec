namespace Serv
{
/// <summary>
/// TCP client to the bank terminal's application; Bank_Service reads and writes it like a serial
/// port.
/// </summary>
public class TCP_Serial
{
    private readonly System.Net.Sockets.TcpClient client;
    private readonly System.Net.Sockets.NetworkStream stream;

    public TCP_Serial(string host, int port)
    {
      client = new System.Net.Sockets.TcpClient(host, port);
      stream = client.GetStream();
    }

    /// <summary>
    /// Blocks until at least one byte came and returns how many were read.
    /// </summary>
    public int Read(byte[] buffer, int offset, int count)
    {
      var read = stream.Read(buffer, offset, count);
      if (read == 0)
      {
        throw new System.IO.IOException("Connection closed by the terminal");
      }

      return read;
    }

    public void Write(byte[] buffer, int offset, int count)
    {
      stream.Write(buffer, offset, count);
    }
}
}
