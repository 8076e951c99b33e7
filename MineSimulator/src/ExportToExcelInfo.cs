/*
 * Holds the settings for exporting results to Excel: the export kind, a background color and two
 * caption styles. The styles stay null until CreateCaptionStyle is called with the target book.
 * They are created for that book and use its default font, so they are built once per book before
 * any caption cell is written.
 */
using System.Drawing;
using C1.C1Excel;

namespace MineSimulator
{
    public class ExportToExcelInfo
    {
        #region Enums

        public enum ExportTypeEnum
        {
            ExportResultsToExcel 
        }

        #endregion Enums

        public ExportToExcelInfo(ExportTypeEnum exportType)
        {
            ExportType = exportType;
        }


        #region Fields
        public Color BackColor = Color.NavajoWhite;
        public ExportTypeEnum ExportType;

        public XLStyle StyleCaption;
        public XLStyle StyleCaption2;
        #endregion Fields

        #region Public Methods
        /// <summary>
        /// Both styles are bold, centered and read BackColor at call time, so BackColor must be set
        /// before this call; only StyleCaption adds thin top and bottom borders.
        /// </summary>
        public void CreateCaptionStyle(C1XLBook book)
        {
            StyleCaption = new XLStyle(book);
            StyleCaption.Font = new Font(book.DefaultFont, FontStyle.Bold);
            StyleCaption.AlignHorz = XLAlignHorzEnum.Center;
            StyleCaption.BackColor = BackColor;
            StyleCaption.BorderBottom = XLLineStyleEnum.Thin;
            StyleCaption.BorderTop = XLLineStyleEnum.Thin;

            StyleCaption2 = new XLStyle(book);
            StyleCaption2.Font = new Font(book.DefaultFont, FontStyle.Bold);
            StyleCaption2.AlignHorz = XLAlignHorzEnum.Center;
            StyleCaption2.BackColor = BackColor;
        }

        #endregion Public Methods
    }
}
