/*
 * Holds map view settings: configured services, selected source and service, a custom OSM URL,
 * chosen layers, map position, zoom and service SRID. The class is serializable. Its
 * SelectedStyledLayers getter converts the plain layer list into styled pairs the first time it is
 * read. Equality looks only at the selected source and zoom.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using MelnoNo.Shared.Common_Classes;

namespace Shared.XML;

[Serializable]
[ComVisible(false)]
public class MapSettings
{
  private List<ServiceListItem> services;
  private int selectedSource;
  private int selectedService;
  private string customOsmUrl;
  /// <summary>
  /// Plain layer names; the SelectedStyledLayers getter moves them into _listSelectedStyledLayers
  /// and then sets this to null.
  /// </summary>
  private List<string> selectedLayers;
  private double mapLocationX;
  private double mapLocationY;
  private double mapZoom;
  private int serviceSrid;
  /// <summary>
  /// Pairs of layer name and style, with an empty style for layers converted from selectedLayers.
  /// </summary>
  private List<Pair<string>> _listSelectedStyledLayers;

  public List<ServiceListItem> Services
  {
    [MethodImpl(MethodImplOptions.NoInlining)] get => this.services;
    [MethodImpl(MethodImplOptions.NoInlining)] set => this.services = value;
  }

  public int SelectedSource
  {
    [MethodImpl(MethodImplOptions.NoInlining)] get => this.selectedSource;
    [MethodImpl(MethodImplOptions.NoInlining)] set => this.selectedSource = value;
  }

  public int SelectedService
  {
    [MethodImpl(MethodImplOptions.NoInlining)] get => this.selectedService;
    [MethodImpl(MethodImplOptions.NoInlining)] set => this.selectedService = value;
  }

  public string CustomOsmUrl
  {
    [MethodImpl(MethodImplOptions.NoInlining)] get => this.customOsmUrl;
    [MethodImpl(MethodImplOptions.NoInlining)] set => this.customOsmUrl = value;
  }

  public List<string> SelectedLayers
  {
    [MethodImpl(MethodImplOptions.NoInlining)] get => this.selectedLayers;
    [MethodImpl(MethodImplOptions.NoInlining)] set => this.selectedLayers = value;
  }

  public List<Pair<string>> SelectedStyledLayers
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    get
    {
      // Runs only while no styled list exists; once the list is built, it is returned as is and
      // SelectedLayers is not read again.
      if (this._listSelectedStyledLayers == null)
      {
        this._listSelectedStyledLayers = new List<Pair<string>>();
        if (this.SelectedLayers != null)
        {
          foreach (string selectedLayer in this.SelectedLayers)
            this._listSelectedStyledLayers.Add(new Pair<string>(selectedLayer, string.Empty));
          // Cleared so that from now on only the styled list holds the layers.
          this.SelectedLayers = null;
        }
      }
      return this._listSelectedStyledLayers;
    }
    [MethodImpl(MethodImplOptions.NoInlining)] set => this._listSelectedStyledLayers = value;
  }

  public double MapLocationX
  {
    [MethodImpl(MethodImplOptions.NoInlining)] get => this.mapLocationX;
    [MethodImpl(MethodImplOptions.NoInlining)] set => this.mapLocationX = value;
  }

  public double MapLocationY
  {
    [MethodImpl(MethodImplOptions.NoInlining)] get => this.mapLocationY;
    [MethodImpl(MethodImplOptions.NoInlining)] set => this.mapLocationY = value;
  }

  public double MapZoom
  {
    [MethodImpl(MethodImplOptions.NoInlining)] get => this.mapZoom;
    [MethodImpl(MethodImplOptions.NoInlining)] set => this.mapZoom = value;
  }

  public int ServiceSrid
  {
    [MethodImpl(MethodImplOptions.NoInlining)] get => this.serviceSrid;
    [MethodImpl(MethodImplOptions.NoInlining)] set => this.serviceSrid = value;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public MapSettings()
  {
    // The lists start empty so callers can add to them without null checks. A first read of
    // SelectedStyledLayers turns this empty SelectedLayers into an empty styled list and sets it
    // to null.
    this.Services = new List<ServiceListItem>();
    this.SelectedLayers = new List<string>();
    this.SelectedSource = 0;
    this.MapLocationX = 1128871.51550354;
    this.MapLocationY = 6689897.01610523;
    this.MapZoom = 3761581.9226313266;
    this.SelectedService = -1;
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public override bool Equals(object obj) => this.Equals(obj as MapSettings);

  [MethodImpl(MethodImplOptions.NoInlining)]
  public bool Equals(MapSettings other)
  {
    // Services, layers, location, service and SRID are ignored, so settings at different positions
    // compare equal when source and zoom match.
    return (object) other != null && ((object) this == (object) other || other.SelectedSource == this.SelectedSource && other.MapZoom.Equals(this.MapZoom));
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public override int GetHashCode() => this.SelectedSource * 397 ^ this.MapZoom.GetHashCode();

  [MethodImpl(MethodImplOptions.NoInlining)]
  public static bool operator ==(MapSettings left, MapSettings right) => object.Equals(left, right);

  [MethodImpl(MethodImplOptions.NoInlining)]
  public static bool operator !=(MapSettings left, MapSettings right) => !object.Equals(left, right);
}
