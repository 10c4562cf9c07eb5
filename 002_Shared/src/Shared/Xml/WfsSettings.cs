/*
 * Holds a serializable list of service entries, which starts empty rather than null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Shared.XML;

[Serializable]
[ComVisible(false)]
public class WfsSettings
{
  private List<ServiceListItem> services;

  public List<ServiceListItem> Services
  {
    [MethodImpl(MethodImplOptions.NoInlining)] get => this.services;
    [MethodImpl(MethodImplOptions.NoInlining)] set => this.services = value;
  }

  /// <summary>
  /// Starting with an empty list lets callers add services without a null check.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public WfsSettings() => this.Services = new List<ServiceListItem>();
}
