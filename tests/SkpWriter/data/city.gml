<?xml version="1.0" encoding="UTF-8"?>
<core:CityModel xmlns:core="http://www.opengis.net/citygml/1.0" xmlns:bldg="http://www.opengis.net/citygml/building/1.0" xmlns:frn="http://www.opengis.net/citygml/cityfurniture/1.0" xmlns:gen="http://www.opengis.net/citygml/generics/1.0" xmlns:dem="http://www.opengis.net/citygml/relief/1.0" xmlns:app="http://www.opengis.net/melnono/appearance/1.0" xmlns:gml="http://www.opengis.net/gml" xmlns:xlink="http://www.w3.org/1999/xlink">
  <gml:boundedBy><gml:Envelope srsName="EPSG:31467" srsDimension="3"><gml:lowerCorner>990 1990 99</gml:lowerCorner><gml:upperCorner>1050 2050 110</gml:upperCorner></gml:Envelope></gml:boundedBy>
  <core:cityObjectMember>
    <bldg:Building gml:id="B1">
      <gen:stringAttribute name="owner"><gen:value>Town</gen:value></gen:stringAttribute>
      <gen:doubleAttribute name="area"><gen:value>100.5</gen:value></gen:doubleAttribute>
      <bldg:function>1000</bldg:function>
      <bldg:yearOfConstruction>1990</bldg:yearOfConstruction>
      <bldg:boundedBy><bldg:WallSurface gml:id="W1"><bldg:lod2MultiSurface><gml:MultiSurface><gml:surfaceMember>
        <gml:Polygon gml:id="P1">
          <gml:exterior><gml:LinearRing gml:id="R1"><gml:posList>1000 2000 100 1010 2000 100 1010 2000 110 1000 2000 110 1000 2000 100</gml:posList></gml:LinearRing></gml:exterior>
          <gml:interior><gml:LinearRing gml:id="R2"><gml:posList>1002 2000 102 1002 2000 104 1004 2000 104 1004 2000 102 1002 2000 102</gml:posList></gml:LinearRing></gml:interior>
        </gml:Polygon>
      </gml:surfaceMember></gml:MultiSurface></bldg:lod2MultiSurface></bldg:WallSurface></bldg:boundedBy>
      <bldg:boundedBy><bldg:RoofSurface gml:id="S1"><bldg:lod2MultiSurface><gml:MultiSurface><gml:surfaceMember>
        <gml:Polygon gml:id="P2"><gml:exterior><gml:LinearRing><gml:posList>1000 2000 110 1010 2000 110 1010 2010 110 1000 2010 110 1000 2000 110</gml:posList></gml:LinearRing></gml:exterior></gml:Polygon>
      </gml:surfaceMember></gml:MultiSurface></bldg:lod2MultiSurface></bldg:RoofSurface></bldg:boundedBy>
      <bldg:boundedBy><bldg:GroundSurface gml:id="G1"><bldg:lod2MultiSurface><gml:MultiSurface><gml:surfaceMember>
        <gml:Polygon gml:id="P3"><gml:exterior><gml:LinearRing><gml:posList>1000 2000 100 1000 2010 100 1010 2010 101 1010 2000 100 1000 2000 100</gml:posList></gml:LinearRing></gml:exterior></gml:Polygon>
      </gml:surfaceMember></gml:MultiSurface></bldg:lod2MultiSurface></bldg:GroundSurface></bldg:boundedBy>
    </bldg:Building>
  </core:cityObjectMember>
  <core:cityObjectMember>
    <bldg:Building gml:id="B2">
      <gen:stringAttribute name="owner"><gen:value>State</gen:value></gen:stringAttribute>
      <bldg:boundedBy><bldg:WallSurface gml:id="W2"><bldg:lod2MultiSurface><gml:MultiSurface><gml:surfaceMember>
        <gml:Polygon gml:id="P4"><gml:exterior><gml:LinearRing><gml:posList>1020 2000 100 1025 2000 100 1025 2000 105 1020 2000 105 1020 2000 100</gml:posList></gml:LinearRing></gml:exterior></gml:Polygon>
      </gml:surfaceMember></gml:MultiSurface></bldg:lod2MultiSurface></bldg:WallSurface></bldg:boundedBy>
    </bldg:Building>
  </core:cityObjectMember>
  <core:cityObjectMember>
    <frn:CityFurniture gml:id="F1">
      <frn:lod2ImplicitRepresentation><core:ImplicitGeometry>
        <core:transformationMatrix>1 0 0 0 0 1 0 0 0 0 1 0 0 0 0 1</core:transformationMatrix>
        <core:relativeGMLGeometry><gml:MultiSurface gml:id="PROTO"><gml:surfaceMember>
          <gml:Polygon gml:id="PP1"><gml:exterior><gml:LinearRing><gml:posList>0 0 0 1 0 0 1 0 2 0 0 2 0 0 0</gml:posList></gml:LinearRing></gml:exterior></gml:Polygon>
        </gml:surfaceMember></gml:MultiSurface></core:relativeGMLGeometry>
        <core:referencePoint><gml:Point><gml:pos>1030 2000 100</gml:pos></gml:Point></core:referencePoint>
      </core:ImplicitGeometry></frn:lod2ImplicitRepresentation>
    </frn:CityFurniture>
  </core:cityObjectMember>
  <core:cityObjectMember>
    <frn:CityFurniture gml:id="F2">
      <frn:lod2ImplicitRepresentation><core:ImplicitGeometry>
        <core:transformationMatrix>1 0 0 0 0 1 0 0 0 0 1 0 0 0 0 1</core:transformationMatrix>
        <core:relativeGMLGeometry xlink:href="#PROTO"/>
        <core:referencePoint><gml:Point><gml:pos>1040 2000 100</gml:pos></gml:Point></core:referencePoint>
      </core:ImplicitGeometry></frn:lod2ImplicitRepresentation>
    </frn:CityFurniture>
  </core:cityObjectMember>
  <core:cityObjectMember>
    <dem:ReliefFeature gml:id="DEM1">
      <dem:lod>2</dem:lod>
      <dem:reliefComponent><dem:TINRelief gml:id="TIN1"><dem:lod>2</dem:lod><dem:tin><gml:TriangulatedSurface><gml:trianglePatches>
        <gml:Triangle><gml:exterior><gml:LinearRing><gml:posList>990 1990 99 1050 1990 99 990 2050 99 990 1990 99</gml:posList></gml:LinearRing></gml:exterior></gml:Triangle>
        <gml:Triangle><gml:exterior><gml:LinearRing><gml:posList>1050 1990 99 1050 2050 100 990 2050 99 1050 1990 99</gml:posList></gml:LinearRing></gml:exterior></gml:Triangle>
      </gml:trianglePatches></gml:TriangulatedSurface></dem:tin></dem:TINRelief></dem:reliefComponent>
    </dem:ReliefFeature>
  </core:cityObjectMember>
  <app:appearanceMember>
    <app:Appearance>
      <app:theme>rgbTexture</app:theme>
      <app:surfaceDataMember>
        <app:ParameterizedTexture>
          <app:imageURI>wall.png</app:imageURI>
          <app:target uri="#P1"><app:TexCoordList><app:textureCoordinates ring="#R1">0 0 1 0 1 1 0 1 0 0</app:textureCoordinates><app:textureCoordinates ring="#R2">0.2 0.2 0.2 0.4 0.4 0.4 0.4 0.2 0.2 0.2</app:textureCoordinates></app:TexCoordList></app:target>
        </app:ParameterizedTexture>
      </app:surfaceDataMember>
      <app:surfaceDataMember>
        <app:X3DMaterial><app:diffuseColor>0.8 0.2 0.2</app:diffuseColor><app:target>#P2</app:target></app:X3DMaterial>
      </app:surfaceDataMember>
      <app:surfaceDataMember>
        <app:GeoreferencedTexture>
          <app:imageURI>terrain.png</app:imageURI>
          <app:referencePoint><gml:Point><gml:pos>990 2050</gml:pos></gml:Point></app:referencePoint>
          <app:orientation>1 0 0 -1</app:orientation>
          <app:target>#TIN1</app:target>
        </app:GeoreferencedTexture>
      </app:surfaceDataMember>
    </app:Appearance>
  </app:appearanceMember>
</core:CityModel>
