<?xml version="1.0" encoding="utf-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:include href="PrintTemplate.xsl"/>
  <xsl:variable name="title">Progetto videocitofonico</xsl:variable>
  <xsl:variable name="floor">Piano</xsl:variable>
  <xsl:variable name="apartment">Appartamento</xsl:variable>
  <xsl:variable name="resident">Residente</xsl:variable>
  <xsl:variable name="units">Unità</xsl:variable>
  <xsl:variable name="button">Pulsante</xsl:variable>
</xsl:stylesheet>
