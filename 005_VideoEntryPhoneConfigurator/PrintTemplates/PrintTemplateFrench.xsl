<?xml version="1.0" encoding="utf-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:include href="PrintTemplate.xsl"/>
  <xsl:variable name="title">Projet de vidéophonie</xsl:variable>
  <xsl:variable name="floor">Étage</xsl:variable>
  <xsl:variable name="apartment">Appartement</xsl:variable>
  <xsl:variable name="resident">Résident</xsl:variable>
  <xsl:variable name="units">Unités</xsl:variable>
  <xsl:variable name="button">Bouton</xsl:variable>
</xsl:stylesheet>
