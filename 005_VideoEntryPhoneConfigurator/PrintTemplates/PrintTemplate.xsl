<?xml version="1.0" encoding="utf-8"?>
<!-- The printable page of a saved project (Compound.Save). Each PrintTemplate<Language>.xsl includes
     this and gives the captions as variables. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>

  <xsl:template match="/Compound">
    <html>
      <head>
        <title><xsl:value-of select="$title"/></title>
        <style>body { font-family: sans-serif } table { border-collapse: collapse } th, td { border: 1px solid #888; padding: 2px 6px; text-align: left }</style>
      </head>
      <body>
        <h1><xsl:value-of select="$title"/></h1>
        <xsl:call-template name="entrances"/>
        <xsl:apply-templates select="Building"/>
      </body>
    </html>
  </xsl:template>

  <xsl:template match="Building">
    <h2><xsl:value-of select="@Label"/></h2>
    <xsl:call-template name="entrances"/>
    <table>
      <tr><th><xsl:value-of select="$floor"/></th><th><xsl:value-of select="$apartment"/></th><th><xsl:value-of select="$resident"/></th><th><xsl:value-of select="$units"/></th></tr>
      <xsl:for-each select="Floor/Apartment">
        <tr>
          <td><xsl:value-of select="../@Label"/></td>
          <td><xsl:value-of select="@Label"/></td>
          <td><xsl:value-of select="concat(@ResidentFirstName, ' ', @ResidentLastName)"/></td>
          <td><xsl:for-each select="ApartmentUnit|MasterChorus|PhoneUnit|HandFreeUnit"><xsl:call-template name="unit"/><br/></xsl:for-each></td>
        </tr>
      </xsl:for-each>
    </table>
  </xsl:template>

  <!-- Front doors, guards, cameras and relays of the compound or of a building. -->
  <xsl:template name="entrances">
    <xsl:for-each select="FrontDoor|Guard|Cameras|Relays">
      <h3><xsl:value-of select="@Label"/></h3>
      <xsl:for-each select="FrontDoorUnit|GuardUnit|CameraUnit|RelayUnit">
        <p><xsl:call-template name="unit"/></p>
        <xsl:if test="buttons/button">
          <table>
            <tr><th><xsl:value-of select="$button"/></th><th><xsl:value-of select="$apartment"/></th></tr>
            <xsl:for-each select="buttons/button">
              <tr><td><xsl:value-of select="@num + 1"/></td><td><xsl:value-of select="@name"/></td></tr>
            </xsl:for-each>
          </table>
        </xsl:if>
      </xsl:for-each>
    </xsl:for-each>
  </xsl:template>

  <xsl:template name="unit">
    <xsl:value-of select="concat(@Type, ' MAC ', @Mac, ' IP ', @IP)"/>
  </xsl:template>
</xsl:stylesheet>
