<?xml version="1.0" encoding="utf-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:include href="PrintTemplate.xsl"/>
  <xsl:variable name="title">Video entry phone project</xsl:variable>
  <xsl:variable name="floor">Floor</xsl:variable>
  <xsl:variable name="apartment">Apartment</xsl:variable>
  <xsl:variable name="resident">Resident</xsl:variable>
  <xsl:variable name="units">Units</xsl:variable>
  <xsl:variable name="button">Button</xsl:variable>
</xsl:stylesheet>
