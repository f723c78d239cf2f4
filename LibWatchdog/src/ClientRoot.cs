using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using System.Xml.Serialization;



namespace LibWatchdog
{
  /// <summary>
  /// A message passed to Activity object.
  /// </summary>
  [Serializable]
  public class WDMessage
  {
    MessageCode _code;
    object _payload;

    public WDMessage(MessageCode code, object payload)
    {
      _code = code;
      _payload = payload;

    }
    public MessageCode Code
    {
      get { return _code; }
    }
    public object Payload
    {
      get { return _payload; }
    }
  }

  /// <summary>
  /// This class presents the root RPC instance to clients
  /// requests
  /// </summary>
  public class ClientRoot : MarshalByRefObject
  {
    public const string ChannelName = "8e6WatchdogService/clientRoot";
    static IpcServerChannel _servChan;
    public static Uri ChannelUrl => new Uri("ipc://" + ChannelName);
    public void InitializeService()
    {
      //create the channel
      string[] parts = ChannelName.Split('/');
      string portName = parts[0];
      createServerChannel(portName);
      RemotingConfiguration.RegisterWellKnownServiceType(typeof(ClientRoot),
                            ChannelName.Split('/')[1],
                            WellKnownObjectMode.Singleton
      );
    }
    private static void createServerChannel(string portName)
    {
      //This is a workaround to a bug in the ipc channel model. If we
      //have two ipc channels with the same name...bad things happen.
      foreach (IChannel chan in ChannelServices.RegisteredChannels) {
        if (chan.ChannelName == portName) {
          //we've already got one...bail
          return;
        }
      }

      BinaryServerFormatterSinkProvider provider = new BinaryServerFormatterSinkProvider();
      provider.TypeFilterLevel = TypeFilterLevel.Low;

      System.Collections.IDictionary properties = new System.Collections.Hashtable();
      properties["portName"] = portName;
      properties["name"] = portName;
      properties["authorizedGroup"] = "Users";
      properties["exclusiveAddressUse"] = false;

      _servChan = new IpcServerChannel(properties, provider);
      ChannelServices.RegisterChannel(_servChan, false);
    }

    public void ShutdownService()
    {
      //unregister the channel
      if (_servChan != null) {
        ChannelServices.UnregisterChannel(_servChan);
        _servChan = null;
      }
    }

    public static ClientRoot Root {
      get {
        //The client side channel is only created once
        //per AppDomain
        IpcClientChannel chan;
        chan = (IpcClientChannel)ChannelServices.GetChannel("ipc client");
        if (chan == null) {
          chan = new IpcClientChannel(new System.Collections.Hashtable { { "name", "ipc client" } }, null);
          ChannelServices.RegisterChannel(chan, false);
        }
        //simply get the object from the server's well know name
        return (ClientRoot)Activator.GetObject(typeof(ClientRoot), "ipc://" + ChannelName);
      }
    }

    public void TestConn()
    {
    }

    public Config Config {
      get {
        Config cfg = new Config();
        cfg.Load(Database.Default);
        return cfg;
      }
      set {
        value.Save(Database.Default);

        //The Watchdog service monitors disk space to make sure the configuration
        //doesn't exceed the amount of available free space, so rather then rewrite this
        //logic, the client exploits the logic in the Watchdog service

        AppGlobal.Default.Reloading = true;
        AppGlobal.Default.NotifyReload();
        while (AppGlobal.Default.Reloading) { //Wait for a reload signal to begin
          Thread.Sleep(20);
        }
      }
    }
    public TestpointStates States {
      get {
        return TestpointStates.Default;
      }
    }

    public DateTime AlertSupressUntil {
      get {
        return (DateTime)Database.Default.QueryScalar(
          "SELECT [SuppressUntil] FROM DesktopNotifySettings WHERE DesktopNotifySettingsID=1;");
      }
      set {
        Database.Default.ExecUpdate(
          "PARAMETERS [x_SuppressUntil] Date;  UPDATE [DesktopNotifySettings] SET [SuppressUntil]=[x_SuppressUntil];",
          "x_SuppressUntil", value);
        
      }
    }

    public List<TestpointEvent> EventHistory {
      get {
        TestpointEventList events = new TestpointEventList();
        events.Refresh(Database.Default);
        List<TestpointEvent> result = new List<TestpointEvent>();
        TestpointEvent ev;
        Testpoint tp;
        foreach (CommonDataset.vw_TestpointEventRow r in events) {
          ev = new TestpointEvent();
          tp = new Testpoint();
          tp.Moniker = new TestpointMoniker(r.HostAddr, (TestpointClass)r.Class, r.Instance);
          tp.State = (TestpointState)r.NewState;
          tp.Message = r.Message;
          tp.LastUpdate = r.UpdatedZ.ToLocalTime();
          if (!r.IsValueNull()) {
            tp.TestpointValue = r.Value;
          }

          ev.OldState = (TestpointState)r.OldState;
          ev.Testpoint = tp;
          result.Add(ev);
        }

        return result;
      }
    }
  }
}
