<?xml version="1.0" encoding="UTF-8"?>
<gml:FeatureCollection xmlns:gml="http://www.opengis.net/gml">
<gml:metaDataProperty><gml:GenericMetaData><MetaDataList><gmlID>1</gmlID><gmlExportDate/><gmlGeobjIds>39572400000577</gmlGeobjIds><xsdVersion>1.0</xsdVersion></MetaDataList></gml:GenericMetaData></gml:metaDataProperty>
<gml:featureMembers xmlns="eing.foldhivatal.hu">
<FOLDRESZLETEK gml:id="fid-39572400000576"><GEOBJ_ID>39572400000576</GEOBJ_ID><OBJ_FELS/><RETEG_ID/><RETEG_NEV/><JOGI_STATUSZ/><MODOSITAS_DATUM/><TELEPULES_ID>2810</TELEPULES_ID><FEKVES>3719</FEKVES><HRSZ>314</HRSZ><FELIRAT/><SZINT/><IRANY/><MUVEL_AG/><JOGI_TERULET/>
<geometry><gml:Polygon><gml:exterior><gml:LinearRing><gml:posList>588100 197100 588130 197100 588130 197130 588100 197130 588100 197100</gml:posList></gml:LinearRing></gml:exterior></gml:Polygon></geometry></FOLDRESZLETEK>
<FOLDRESZLETEK gml:id="fid-39572400000577"><GEOBJ_ID>39572400000577</GEOBJ_ID><OBJ_FELS/><RETEG_ID/><RETEG_NEV/><JOGI_STATUSZ/><MODOSITAS_DATUM/><TELEPULES_ID>2810</TELEPULES_ID><FEKVES>3719</FEKVES><HRSZ>315</HRSZ><FELIRAT/><SZINT/><IRANY/><MUVEL_AG/><JOGI_TERULET/>
<geometry><gml:Polygon><gml:exterior><gml:LinearRing><gml:posList>588130 197100 588160.5 197100 588160.5 197130 588130 197130 588130 197100</gml:posList></gml:LinearRing></gml:exterior></gml:Polygon></geometry></FOLDRESZLETEK>
<FOLDRESZLETEK gml:id="fid-39572400000578"><GEOBJ_ID>39572400000578</GEOBJ_ID><OBJ_FELS/><RETEG_ID/><RETEG_NEV/><JOGI_STATUSZ/><MODOSITAS_DATUM/><TELEPULES_ID>2810</TELEPULES_ID><FEKVES>3719</FEKVES><HRSZ>316</HRSZ><FELIRAT/><SZINT/><IRANY/><MUVEL_AG/><JOGI_TERULET/>
<geometry><gml:Polygon><gml:exterior><gml:LinearRing><gml:posList>588160.5 197100 588190 197100 588190 197130 588160.5 197130 588160.5 197100</gml:posList></gml:LinearRing></gml:exterior></gml:Polygon></geometry></FOLDRESZLETEK>
</gml:featureMembers>
</gml:FeatureCollection>
