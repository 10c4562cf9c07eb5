/*
 * SystemInformation is an XML-serializable snapshot of the host: operating system, memory,
 * processor, graphics adapter and runtime version, each held in its own small data class. Query
 * fills a new instance by running three WMI queries through System.Management, one per Win32
 * class, and copying selected properties into the child objects. It then adds the CLR version and
 * the logical processor count from the runtime. The plain constructor creates empty children so
 * that every child property is non-null after construction. Query depends on WMI, so it runs only
 * on Windows.
 */
namespace MelnoNo.Shared.XML
{
  using System;
  using System.Xml.Serialization;
  using System.Management;

  [System.SerializableAttribute()]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melnono.de/COMPACT_FEEDBACK_MESSAGE")]
  public class SystemInformation
  {

    protected DotNETRuntime m_DotNETRuntime;
    protected Graphics m_Graphics;
    protected Memory m_Memory;
    protected OperatingSystem m_OperatingSystem;
    protected Processor m_Processor;

    public static SystemInformation Query()
    {
      SystemInformation sysInf = new SystemInformation();
      sysInf.m_DotNETRuntime = new DotNETRuntime();
      sysInf.m_Graphics = new Graphics();
      sysInf.m_Memory = new Memory();
      sysInf.m_OperatingSystem = new OperatingSystem();
      sysInf.m_Processor = new Processor();

      // Win32_OperatingSystem normally yields one object; if several came back, the last one's
      // values would remain.
      ManagementObjectSearcher Search = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem");
      foreach (ManagementObject MgtObj in Search.Get())
      {
        sysInf.OperatingSystem.Name = MgtObj["Name"].ToString();
        sysInf.OperatingSystem.Version = MgtObj["Version"].ToString();
        sysInf.OperatingSystem.ServicePack = MgtObj["ServicePackMajorVersion"].ToString();
        // Win32_OperatingSystem reports these sizes in kilobytes. Convert.ToUInt32 throws
        // OverflowException if a size exceeds uint.MaxValue.
        sysInf.Memory.TotalVisible = Convert.ToUInt32(MgtObj["TotalVisibleMemorySize"]);
        sysInf.Memory.FreePhysical = Convert.ToUInt32(MgtObj["FreePhysicalMemory"]);
        sysInf.Memory.TotalVirtual = Convert.ToUInt32(MgtObj["TotalVirtualMemorySize"]);
        sysInf.Memory.FreeVirtual = Convert.ToUInt32(MgtObj["FreeVirtualMemory"]);
      }
      Search.Dispose();
      // Version of the common language runtime running this process, taken from the runtime rather
      // than from WMI.
      sysInf.DotNETRuntime.Version = System.Runtime.InteropServices.RuntimeEnvironment.GetSystemVersion();

      Search = new ManagementObjectSearcher("SELECT * FROM Win32_Processor");
      // With several processor objects, each one overwrites Name and Speed, so the last one
      // reported is kept.
      foreach (ManagementObject MgtObj in Search.Get())
      {
        sysInf.Processor.Name = MgtObj["Name"].ToString();
        // MaxClockSpeed is converted to a short, so a value above 32767 throws OverflowException.
        sysInf.Processor.Speed = Convert.ToInt16(MgtObj["MaxClockSpeed"]);
      }
      Search.Dispose();
      // Environment.ProcessorCount counts logical processors, which can differ from the number of
      // Win32_Processor objects.
      sysInf.Processor.Count = Convert.ToInt16(Environment.ProcessorCount);

      Search = new ManagementObjectSearcher("SELECT * FROM Win32_VideoController");
      // Only the first video controller is read, because both paths through the loop body end in
      // break.
      foreach (ManagementObject MgtObj in Search.Get())
      {
        sysInf.Graphics.Name = MgtObj["Caption"].ToString();
        // Properties that may be null are read only when present; a missing one leaves its field
        // at zero.
        if (null != MgtObj["AdapterRAM"])
        {
          sysInf.Graphics.Memory = Convert.ToUInt32(MgtObj["AdapterRAM"]);
        }
        if (null != MgtObj["CurrentVerticalResolution"])
        {
          sysInf.Graphics.VerticalResolution = Convert.ToInt16(MgtObj["CurrentVerticalResolution"]);
        }
        if (null != MgtObj["CurrentHorizontalResolution"])
        {
          sysInf.Graphics.HorizontalResolution = Convert.ToInt16(MgtObj["CurrentHorizontalResolution"].ToString());
        }
        if (null != MgtObj["CurrentNumberOfColors"])
        {
          // The value is converted to long through its string form.
          sysInf.Graphics.Colors = Convert.ToInt64(MgtObj["CurrentNumberOfColors"].ToString());
          break;
        }
        break;
      }
      Search.Dispose();

      return sysInf;
    }

    /// <summary>
    /// Every child starts non-null, so for example Processor.Name can be read without first
    /// checking Processor.
    /// </summary>
    public SystemInformation()
    {
      this.m_DotNETRuntime = new DotNETRuntime();
      this.m_Graphics = new Graphics();
      this.m_Memory = new Memory();
      this.m_OperatingSystem = new OperatingSystem();
      this.m_Processor = new Processor();
    }

    public OperatingSystem OperatingSystem
    {
      get
      {
        return this.m_OperatingSystem;
      }
      set
      {
        this.m_OperatingSystem = value;
      }
    }

    public Processor Processor
    {
      get
      {
        return this.m_Processor;
      }
      set
      {
        this.m_Processor = value;
      }
    }

    public Graphics Graphics
    {
      get
      {
        return this.m_Graphics;
      }
      set
      {
        this.m_Graphics = value;
      }
    }

    public Memory Memory
    {
      get
      {
        return this.m_Memory;
      }
      set
      {
        this.m_Memory = value;
      }
    }

    public DotNETRuntime DotNETRuntime
    {
      get
      {
        return this.m_DotNETRuntime;
      }
      set
      {
        this.m_DotNETRuntime = value;
      }
    }
  }

  /// <summary>
  /// Inside this namespace the name OperatingSystem binds to this class before
  /// System.OperatingSystem from the using directive, so the framework type needs its full name
  /// here.
  /// </summary>
  [System.SerializableAttribute()]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
  public class OperatingSystem
  {

    protected string m_strName;
    protected string m_strServicePack;
    protected string m_strVersion;

    public string Name
    {
      get
      {
        return this.m_strName;
      }
      set
      {
        this.m_strName = value;
      }
    }

    public string Version
    {
      get
      {
        return this.m_strVersion;
      }
      set
      {
        this.m_strVersion = value;
      }
    }

    public string ServicePack
    {
      get
      {
        return this.m_strServicePack;
      }
      set
      {
        this.m_strServicePack = value;
      }
    }
  }

  [System.SerializableAttribute()]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
  public class Processor
  {

    protected short m_sSpeed;
    protected string m_strName;
    protected short m_sCount;

    public string Name
    {
      get
      {
        return this.m_strName;
      }
      set
      {
        this.m_strName = value;
      }
    }

    public short Speed
    {
      get
      {
        return this.m_sSpeed;
      }
      set
      {
        this.m_sSpeed = value;
      }
    }

    public short Count
    {
      get
      {
        return this.m_sCount;
      }
      set
      {
        this.m_sCount = value;
      }
    }
  }

  /// <summary>
  /// Memory here is the adapter RAM from WMI as a uint, separate from the Memory class below.
  /// </summary>
  [System.SerializableAttribute()]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
  public class Graphics
  {

    protected string m_strName;
    protected long m_lColors;
    protected short m_sVerticalRes;
    protected short m_sHorizontalRes;
    protected uint m_nMemory;

    public string Name
    {
      get
      {
        return this.m_strName;
      }
      set
      {
        this.m_strName = value;
      }
    }

    public short VerticalResolution
    {
      get
      {
        return this.m_sVerticalRes;
      }
      set
      {
        this.m_sVerticalRes = value;
      }
    }

    public short HorizontalResolution
    {
      get
      {
        return this.m_sHorizontalRes;
      }
      set
      {
        this.m_sHorizontalRes = value;
      }
    }

    public long Colors
    {
      get
      {
        return this.m_lColors;
      }
      set
      {
        this.m_lColors = value;
      }
    }

    public uint Memory
    {
      get
      {
        return this.m_nMemory;
      }
      set
      {
        this.m_nMemory = value;
      }
    }
  }

  /// <summary>
  /// Plain holder; Query fills all four values from Win32_OperatingSystem.
  /// </summary>
  [System.SerializableAttribute()]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
  public class Memory
  {

    protected uint m_nFreePhyiscal;
    protected uint m_nFreeVirtual;
    protected uint m_nTotalVirtual;
    protected uint m_nTotalVisible;

    public uint TotalVisible
    {
      get
      {
        return this.m_nTotalVisible;
      }
      set
      {
        this.m_nTotalVisible = value;
      }
    }

    public uint FreePhysical
    {
      get
      {
        return this.m_nFreePhyiscal;
      }
      set
      {
        this.m_nFreePhyiscal = value;
      }
    }

    public uint TotalVirtual
    {
      get
      {
        return this.m_nTotalVirtual;
      }
      set
      {
        this.m_nTotalVirtual = value;
      }
    }

    public uint FreeVirtual
    {
      get
      {
        return this.m_nFreeVirtual;
      }
      set
      {
        this.m_nFreeVirtual = value;
      }
    }
  }

  /// <summary>
  /// Unlike the other child classes, this one declares the feedback-message XML namespace on its
  /// type.
  /// </summary>
  [System.SerializableAttribute()]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.melnono.de/COMPACT_FEEDBACK_MESSAGE")]
  public class DotNETRuntime
  {

    protected string m_strVersion;

    public string Version
    {
      get
      {
        return this.m_strVersion;
      }
      set
      {
        this.m_strVersion = value;
      }
    }
  }
}
