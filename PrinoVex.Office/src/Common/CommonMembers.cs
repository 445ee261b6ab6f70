namespace PrinoVex.Office.Common
{
    /// <summary>
    /// Part and folder names, content types, relationship types and namespaces of the OOXML
    /// packages that the readers check and rebuild. Names tested with Contains are substrings of
    /// part names, so the order of each if-chain decides which one wins.
    /// </summary>
    internal static class CommonMembers
    {
        #region Package structure, [Content_Types].xml

        internal const string CONTENT_TYPES_XML = "[Content_Types].xml";
        internal const string CONTENT_TYPES = "Types";
        internal const string XMLNS_TAG = "xmlns";
        internal const string CONTENT_XMLNS_VALUE = "http://schemas.openxmlformats.org/package/2006/content-types";
        internal const string OVERRIDE = "Override";
        internal const string PARTNAME = "PartName";
        internal const string CONTENT_DEFAULT = "Default";
        internal const string CONTENT_EXTENSION = "Extension";
        internal const string CONTENT_TYPE_ATTRIBUTE = "ContentType";
        internal const string EXTENSION_RELS = "rels";
        internal const string CONTENT_TYPE_VALUE = "application/vnd.openxmlformats-package.relationships+xml";
        internal const string EXTENSION_XML = "xml";
        internal const string CONTENT_TYPE_XML_VALUE = "application/xml";
        internal const string IMAGE_QUALIFIER = "image/";
        internal const string X_IMAGE_QUALIFIER = "image/x-";

        #endregion

        #region Relationships and custom UI

        internal const string RELS_FOLDER_NAME = "_rels";
        internal const string _RELS = "_rels";
        internal const string RELS_XML = ".rels";
        internal const string RELATIONSHIPS = "Relationships";
        internal const string RELATIONSHIP = "Relationship";
        internal const string RELATIONS_XMLNS = "http://schemas.openxmlformats.org/package/2006/relationships";
        internal const string ID = "Id";
        internal const string TYPE = "Type";
        internal const string TARGET = "Target";
        internal const string DOCUMENT_XML_RELS_ID = "rId1";
        internal const string CORE_XML_RELS_ID = "rId2";
        internal const string APP_XML_RELS_ID = "rId3";
        internal const string CUSTOM_XML_RELS_ID = "rId4";
        internal const string PPT_APP_XML_RELS_ID = "rId3";
        internal const string PPT_CORE_XML_RELS_ID = "rId2";
        internal const string PPT_THUMBNAIL_XML_RELS_ID = "rId4";
        internal const string APP_XML_RELS_TYPE = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/extended-properties";
        internal const string CORE_XML_RELS_TYPE = "http://schemas.openxmlformats.org/package/2006/relationships/metadata/core-properties";
        internal const string DOCUMENT_XML_RELS_TYPE = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument";
        internal const string CUSTOM_XML_RELS_TYPE = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/custom-properties";
        internal const string THUMBNAILS_XML_RELS_TYPE = "http://schemas.openxmlformats.org/package/2006/relationships/metadata/thumbnail";
        internal const string APP_XML_RELS_TARGET = "docProps/app.xml";
        internal const string CORE_XML_RELS_TARGET = "docProps/core.xml";
        internal const string DOCUMENT_XML_RELS_TARGET = "word/document.xml";
        internal const string WORKBOOK_XML_RELS_TARGET = "xl/workbook.xml";
        internal const string PRESENTATION_XML_RELS_TARGET = "ppt/presentation.xml";
        internal const string CUSTOM_XML_RELS_TARGET = "docProps/custom.xml";
        internal const string THUMBNAILS_RELS_TARGET = "docProps/thumbnail.jpeg";
        internal const string CUSTOM_UI = "customUI";
        internal const string CUSTOMUI14_RELS_ID = "rIdCustomUI14";
        internal const string CUSTOMUI14_RELS_TYPE = "http://schemas.microsoft.com/office/2007/relationships/ui/extensibility";
        internal const string CUSTOMUI14_RELS_TARGET = "customUI/customUI14.xml";
        internal const string CUSTOMUI_RELS_ID = "rIdCustomUI";
        internal const string CUSTOMUI_RELS_TYPE = "http://schemas.microsoft.com/office/2006/relationships/ui/extensibility";
        internal const string CUSTOMUI_RELS_TARGET = "customUI/customUI.xml";

        #endregion

        #region Folders, file names, paths

        internal const string WORD_DATAFOLDER = "word";
        internal const string EXCEL_DATAFOLDER = "xl";
        internal const string PPT_DATAFOLDER = "ppt";
        internal const string DOC_PROPS_FOLDER = "docProps";
        internal const string DOCUMENT_XML = "document.xml";
        internal const string WORKBOOK_XML = "workbook.xml";
        internal const string PRESENTATION_XML = "presentation.xml";
        internal const string DOCUMENT_XML_PATH = "/word/document.xml";
        internal const string WORKBOOK_XML_PATH = "/xl/workbook.xml";
        internal const string RELS_XML_PATH = "word/_rels/document.xml.rels";
        internal const string XLS_RELS_XML_PATH = "xl/_rels/workbook.xml.rels";
        internal const string CUSTOM_XML = "custom.xml";
        internal const string THUMBNAIL_JPEG = "thumbnail.jpeg";
        internal const string THUMBS_DB = "Thumbs.db";
        internal const string ITEM_XML = "item1.xml";
        internal const string XML = ".xml";
        internal const string REPAIRED = "_Repaired";
        internal const string TEXT_EXTRACT_OUTPUT = "\\ExtractedText.txt";

        #endregion

        #region Folder markers

        internal const string MEDIA = "media";
        internal const string EMBEDDINGS = "embeddings";
        internal const string ACTIVE_X = "activeX";
        internal const string PRINTER_SETTINGS = "printerSettings";
        internal const string THUMBNAIL_RELS = "thumbnail";

        #endregion

        #region Word part-name markers -> content types

        internal const string DOCUMENT_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml";
        internal const string STYLES_XML = "styles.xml";
        internal const string STYLES_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.wordprocessingml.styles+xml";
        internal const string APP_XML = "app.xml";
        internal const string APP_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.extended-properties+xml";
        internal const string CORE_XML = "core.xml";
        internal const string CORE_ATTRIBUTE = "application/vnd.openxmlformats-package.core-properties+xml";
        internal const string SETTINGS_XML = "settings.xml";
        internal const string SETTINGS_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.wordprocessingml.settings+xml";
        internal const string FONT_TABLE_XML = "fontTable.xml";
        internal const string FONT_TABLE_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.wordprocessingml.fontTable+xml";
        internal const string WEB_SETTINGS_XML = "webSettings.xml";
        internal const string WEB_SETTINGS_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.wordprocessingml.webSettings+xml";
        internal const string THEME1_XML = "theme1.xml";
        internal const string THEME1_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.theme+xml";
        internal const string NUMBERING_XML = "numbering.xml";
        internal const string NUMBERING_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.wordprocessingml.numbering+xml";
        internal const string FOOTNOTES_XML = "footnotes.xml";
        internal const string FOOTNOTES_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.wordprocessingml.footnotes+xml";
        internal const string ENDNOTES_XML = "endnotes.xml";
        internal const string ENDNOTES_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.wordprocessingml.endnotes+xml";
        internal const string ITEM_PROPS1 = "itemProps1.xml";
        internal const string ITEM_PROPS1_ATTRIBUTES = "application/vnd.openxmlformats-officedocument.customXmlProperties+xml";
        internal const string STYLES_WITH_EFFECTS_XML = "stylesWithEffects.xml";
        internal const string STYLES_WITH_EFFECTS_ATTRIBUTES = "application/vnd.ms-word.stylesWithEffects+xml";
        internal const string CHARTS = "charts/chart";
        internal const string CHARTS_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.drawingml.chart+xml";
        internal const string HEADER = "header";
        internal const string HEADER_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.wordprocessingml.header+xml";
        internal const string FOOTER = "footer";
        internal const string FOOTER_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.wordprocessingml.footer+xml";
        internal const string QUICK_STYLE = "diagrams/quickStyle";
        internal const string QUICK_STYLE_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.drawingml.diagramStyle+xml";
        internal const string COLORS = "diagrams/colors";
        internal const string COLORS_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.drawingml.diagramColors+xml";
        internal const string DATA = "diagrams/data";
        internal const string DATA_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.drawingml.diagramData+xml";
        internal const string LAYOUT = "diagrams/layout";
        internal const string LAYOUT_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.drawingml.diagramLayout+xml";
        internal const string ACTIVEX_PARTNAME = "activeX/activeX";
        internal const string ACTIVEX_CONTENTTYPE = "application/vnd.ms-office.activeX+xml";
        internal const string ACTIVEX_ATTRIBUTE = "application/vnd.ms-office.activeX";
        internal const string PEOPLE = "people.xml";
        internal const string CUSTOM_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.custom-properties+xml";
        internal const string COMMENTS = "comments.xml";
        internal const string COMMENTS_XML_ATTRIBUTES = "application/vnd.openxmlformats-officedocument.wordprocessingml.comments+xml";
        internal const string COMMENTS_IDS = "commentsIds.xml";
        internal const string COMMENTS_IDS_ATTRIBUTES = "application/vnd.openxmlformats-officedocument.wordprocessingml.commentsIds+xml";
        internal const string COMMENTS_EXTENDED = "commentsExtended.xml";
        internal const string COMMENTS_EXTENDED_ATTRIBUTES = "application/vnd.openxmlformats-officedocument.wordprocessingml.commentsExtended+xml";
        internal const string CHART_COLORS = "charts/colors";
        internal const string CHART_COLORS_ATTRIBUTES = "application/vnd.ms-office.chartcolorstyle+xml";
        internal const string CHART_STYLE = "charts/style";
        internal const string CHART_STYLE_ATTRIBUTES = "application/vnd.ms-office.chartstyle+xml";
        internal const string CHART_DRAWING = "drawings/drawing";
        internal const string CHART_DRAWING_ATTRIBUTES = "application/vnd.openxmlformats-officedocument.drawingml.chartshapes+xml";

        #endregion

        #region Default content types by extension

        internal const string BIN_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.oleObject";
        internal const string PRINTER_SETTINGS_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.spreadsheetml.printerSettings";
        internal const string XLSB_ATTRIBUTE = "application/vnd.ms-excel.sheet.binary.macroEnabled.12";
        internal const string XLSM_ATTRIBUTE = "application/vnd.ms-excel.sheet.macroEnabled.12";
        internal const string XLSX_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
        internal const string XLS_ATTRIBUTE = "application/vnd.ms-excel";
        internal const string SLDM_ATTRIBUTE = "application/vnd.ms-powerpoint.slide.macroEnabled.12";
        internal const string SLDX_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.presentationml.slide";
        internal const string DOCX_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
        internal const string DOCM_ATTRIBUTE = "application/vnd.ms-word.document.macroEnabled.12";
        internal const string DOC_ATTRIBUTE = "application/msword";
        internal const string PPTX_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.presentationml.presentation";
        internal const string PPTM_ATTRIBUTE = "application/vnd.ms-powerpoint.presentation.macroEnabled.12";
        internal const string PPT_ATTRIBUTE = "application/vnd.ms-powerpoint";
        internal const string VML_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.vmlDrawing";

        #endregion

        #region Excel part-name markers -> content types

        internal const string WORKBOOK_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml";
        internal const string SHEETS_XML = "worksheets/sheet";
        internal const string SHEET_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml";
        internal const string XLS_STYLES_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.spreadsheetml.styles+xml";
        internal const string SHARED_STRINGS_XML = "sharedStrings.xml";
        internal const string SHARED_STRINGS_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.spreadsheetml.sharedStrings+xml";
        internal const string PIVOT_TABLE_XML = "pivotTables/pivotTable";
        internal const string PIVOT_TABLE_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.spreadsheetml.pivotTable+xml";
        internal const string PIVOT_CACHE_DEF_XML = "pivotCacheDefinition";
        internal const string PIVOT_CACHE_DEF_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.spreadsheetml.pivotCacheDefinition+xml";
        internal const string PIVOT_CACHE_RECORDS_XML = "pivotCacheRecords";
        internal const string PIVOT_CACHE_RECORDS_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.spreadsheetml.pivotCacheRecords+xml";
        internal const string TABLE_XML = "tables/table";
        internal const string TABLE_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.spreadsheetml.table+xml";
        internal const string DRAWINGS_XML = "drawings/drawing";
        internal const string DRAWINGS_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.drawing+xml";
        internal const string DIAGRAMS_LAYOUT_XML = "diagrams/layout";
        internal const string DIAGRAMS_LAYOUT_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.drawingml.diagramLayout+xml";
        internal const string DIAGRAMS_QUICKSTYLE_XML = "diagrams/quickStyle";
        internal const string DIAGRAMS_QUICKSTYLE_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.drawingml.diagramStyle+xml";
        internal const string DIAGRAMS_DATA_XML = "diagrams/data";
        internal const string DIAGRAMS_DATA_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.drawingml.diagramData+xml";
        internal const string DIAGRAMS_COLORS_XML = "diagrams/colors";
        internal const string DIAGRAMS_COLORS_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.drawingml.diagramColors+xml";
        internal const string XLS_CHARTS_XML = "charts/chart";
        internal const string XLS_CHARTS_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.drawingml.chart+xml";
        internal const string CHART_STYLE_XML = "charts/style";
        internal const string CHART_COLORS_XML = "charts/colors";
        internal const string ITEM_PROPS_XML = "itemProps";
        internal const string ITEM_PROPS_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.customXmlProperties+xml";
        internal const string CALC_CHAIN_XML = "calcChain.xml";
        internal const string CALC_CHAIN_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.spreadsheetml.calcChain+xml";
        internal const string QUERY_TABLE_XML = "queryTables/queryTable";
        internal const string QUERY_TABLE_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.spreadsheetml.queryTable+xml";
        internal const string CONNECTION_XML = "connections.xml";
        internal const string CONNECTION_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.spreadsheetml.connections+xml";
        internal const string DIAGRAM_DRAWING_XML = "diagrams/drawing";
        internal const string EXTERNAL_LINK_XML = "externalLinks/externalLink";
        internal const string EXTERNAL_LINK_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.spreadsheetml.externalLink+xml";
        internal const string COMMENT_XML = "comment";
        internal const string COMMENT_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.spreadsheetml.comments+xml";

        #endregion

        #region PowerPoint part-name markers -> content types

        internal const string PPT_PRESENTATION_XML = "presentation.xml";
        internal const string PPT_PRESENTATION_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.presentationml.presentation.main+xml";
        internal const string PPT_PRESPROPS_XML = "presProps.xml";
        internal const string PPT_PRESPROPS_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.presentationml.presProps+xml";
        internal const string PPT_TABLESTYLES_XML = "tableStyles.xml";
        internal const string PPT_TABLESTYLES_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.presentationml.tableStyles+xml";
        internal const string PPT_VIEWPROPS_XML = "viewProps.xml";
        internal const string PPT_VIEWPROPS_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.presentationml.viewProps+xml";
        internal const string PPT_SLIDELAYOUT_XML = "slideLayouts/slideLayout";
        internal const string PPT_SLIDELAYOUT_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.presentationml.slideLayout+xml";
        internal const string PPT_SLIDEMASTER_XML = "slideMasters/slideMaster";
        internal const string PPT_SLIDEMASTER_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.presentationml.slideMaster+xml";
        internal const string PPT_SLIDE_XML = "slides/slide";
        internal const string PPT_SLIDE_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.presentationml.slide+xml";
        internal const string PPT_THEME_XML = "theme/theme";
        internal const string PPT_THEME_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.theme+xml";
        internal const string PPT_NOTES_MASTER_XML = "notesMasters/notesMaster";
        internal const string PPT_NOTES_MASTER_ATTRIBUTE = "application/vnd.openxmlformats-officedocument.presentationml.notesMaster+xml";

        #endregion
    }
}
