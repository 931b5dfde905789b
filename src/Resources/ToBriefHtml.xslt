<?xml version="1.0" encoding="utf-8"?>
<!-- The brief report: the title, then each class's readable name with its methods' readable names -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" indent="yes"/>

  <xsl:key name="methods" match="method" use="concat(@assembly, '|', @class)"/>

  <xsl:template match="/output">
    <html>
      <head>
        <title><xsl:value-of select="settings/@title"/></title>
      </head>
      <body>
        <h1><xsl:value-of select="settings/@title"/></h1>
        <xsl:for-each select="classes/class">
          <h2><xsl:value-of select="@prettyName"/></h2>
          <ul>
            <xsl:for-each select="key('methods', concat(@assembly, '|', @name))">
              <li><xsl:value-of select="@prettyName"/></li>
            </xsl:for-each>
          </ul>
        </xsl:for-each>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
