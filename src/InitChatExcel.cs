/*
 * Exports the chat elements of the active scene to an .xlsx workbook and saves screenshots, both
 * under Application.dataPath/4_Chat. The file and worksheet names come from the active scene's
 * name, and missing folders are created before writing.
 */
using OfficeOpenXml;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitChatExcel : MonoBehaviour
{
    ChatElement[] element;

    void Start()
    {
    }

    private void WriteInfoIntoExcel()
    {
        if (!Directory.Exists(Application.dataPath + "/4_Chat/Excel/")) 
        {
            Directory.CreateDirectory(Application.dataPath + "/4_Chat/Excel/");
        }

        string productPath = Application.dataPath + "/4_Chat/Excel/" + SceneManager.GetActiveScene().name + ".xlsx";

        FileInfo mInfo = new FileInfo(productPath);
        if (mInfo.Exists)
        {
            // Removing the old file makes the package start from an empty workbook instead of
            // loading the previous one.
            mInfo.Delete();
            mInfo = new FileInfo(productPath);
        }
        using (ExcelPackage package = new ExcelPackage(mInfo))
        {
            var worksheet = package.Workbook.Worksheets.Add(SceneManager.GetActiveScene().name);

            for (int i = 0; i < element.Length; i++) 
            {
                // EPPlus cells are 1-based: element i goes to row i+1, with its name in column 1
                // and its chat text in column 2.
                worksheet.Cells[i+1, 1].Value = element[i].name;
                worksheet.Cells[i + 1, 2].Value = element[i].chatStr;
            }

            package.Save();
        }
    }

    private void CutPic() 
    {
        //截屏			
        if (!Directory.Exists(Application.dataPath + "/4_Chat/Picture/"))
        {
            Directory.CreateDirectory(Application.dataPath + "/4_Chat/Picture/");
        }
        // The timestamp in the file name gives each capture its own file rather than overwriting
        // the last one.
        string productPath = Application.dataPath + "//4_Chat/Picture/" + SceneManager.GetActiveScene().name + "_" + string.Format("{0:yyyy-MM-dd_HH-mm-ss}", System.DateTime.Now) + ".png";

        //保存图片到产品路经
        FileInfo mInfo = new FileInfo(productPath);
        if (mInfo.Exists)
        {
            mInfo.Delete();
            mInfo = new FileInfo(productPath);
        }
        // Captures the full screen area as seen by the main camera into the PNG path.
        HCUtils.Screenshot(Camera.main, new Rect(0, 0, Screen.width, Screen.height), productPath);
    }
}
