<?xml version="1.0" encoding="utf-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:include href="PrintTemplate.xsl"/>
  <xsl:variable name="title">Video-Türsprechanlage Projekt</xsl:variable>
  <xsl:variable name="floor">Etage</xsl:variable>
  <xsl:variable name="apartment">Wohnung</xsl:variable>
  <xsl:variable name="resident">Bewohner</xsl:variable>
  <xsl:variable name="units">Geräte</xsl:variable>
  <xsl:variable name="button">Taste</xsl:variable>
</xsl:stylesheet>
