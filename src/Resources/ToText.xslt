<?xml version="1.0" encoding="utf-8"?>
<!-- The text report: the title, then each class's readable name with its methods as " - method" lines -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="text"/>

  <xsl:key name="methods" match="method" use="concat(@assembly, '|', @class)"/>

  <xsl:template match="/output">
    <xsl:value-of select="settings/@title"/>
    <xsl:text>&#10;</xsl:text>
    <xsl:for-each select="classes/class">
      <xsl:text>&#10;</xsl:text>
      <xsl:value-of select="@prettyName"/>
      <xsl:text>&#10;</xsl:text>
      <xsl:for-each select="key('methods', concat(@assembly, '|', @name))">
        <xsl:text> - </xsl:text>
        <xsl:value-of select="@prettyName"/>
        <xsl:text>&#10;</xsl:text>
      </xsl:for-each>
    </xsl:for-each>
  </xsl:template>
</xsl:stylesheet>
