<?xml version="1.0" encoding="utf-8"?>
<!-- The full report: title, settings, start and end, then each assembly with its classes and their
     methods, by readable and raw name -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" indent="yes"/>

  <xsl:key name="classes" match="class" use="@assembly"/>
  <xsl:key name="methods" match="method" use="concat(@assembly, '|', @class)"/>

  <xsl:template match="/output">
    <html>
      <head>
        <title><xsl:value-of select="settings/@title"/></title>
      </head>
      <body>
        <h1><xsl:value-of select="settings/@title"/></h1>
        <table>
          <xsl:for-each select="settings/@*">
            <tr><th><xsl:value-of select="name()"/></th><td><xsl:value-of select="."/></td></tr>
          </xsl:for-each>
          <tr><th>start</th><td><xsl:value-of select="@start"/></td></tr>
          <tr><th>end</th><td><xsl:value-of select="@end"/></td></tr>
          <tr><th>version</th><td><xsl:value-of select="@version"/></td></tr>
        </table>
        <xsl:for-each select="assemblies/assembly">
          <h2><xsl:value-of select="@name"/></h2>
          <xsl:for-each select="key('classes', @name)">
            <h3><xsl:value-of select="@prettyName"/><small> (<xsl:value-of select="@name"/>)</small></h3>
            <ul>
              <xsl:for-each select="key('methods', concat(@assembly, '|', @name))">
                <li><xsl:value-of select="@prettyName"/><small> (<xsl:value-of select="@name"/>)</small></li>
              </xsl:for-each>
            </ul>
          </xsl:for-each>
        </xsl:for-each>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
