<?xml version="1.0" encoding="utf-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:include href="PrintTemplate.xsl"/>
  <xsl:variable name="title">Projeto de videoporteiro</xsl:variable>
  <xsl:variable name="floor">Andar</xsl:variable>
  <xsl:variable name="apartment">Apartamento</xsl:variable>
  <xsl:variable name="resident">Morador</xsl:variable>
  <xsl:variable name="units">Unidades</xsl:variable>
  <xsl:variable name="button">Botão</xsl:variable>
</xsl:stylesheet>
