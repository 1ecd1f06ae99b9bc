/*
 * Renders a tag as an HTML IMG element whose SRC is a temp file holding an image embedded in this
 * assembly, named by the tag's "namespace" attribute. A static map, shared by all instances, keeps
 * one temp path per resource name. The image is written once and written again to a fresh temp
 * file only if the cached file has disappeared.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Caldazo.Psicotropicos.Lib.Reports.Tags
{
    public class ResImageTag : ReportTag
    {
        private static Dictionary<string, string> mobjImageFileNameMap = new Dictionary<string, string>();

        private static void CopyStreamToFile(Stream imageStream, string fileName)
        {
            // FileMode.Open needs an existing file; callers pass names from Path.GetTempFileName,
            // which creates an empty file. The stream is rewound and copied in chunks of up to
            // 1024 bytes.
            using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Write))
            {
                imageStream.Position = 0;
                byte[] buffer = new byte[1024];
                int numBytesRead;
                while ((numBytesRead = imageStream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    fileStream.Write(buffer, 0, numBytesRead);
                }
            }
        }

        #region Parsing
        public override string RenderText(TagInfo tagInfo)
        {
            string strResNamespace = tagInfo["namespace"];

            if (strResNamespace == null)
            {
                throw new ReportTagException("Está faltando o atributo 'namespace' na tag ResImage");
            }

            // The resource is looked up by its exact manifest name; a null stream means it does
            // not exist and is reported as ReportTagException.
            Stream imageStream = this.GetType().Assembly.GetManifestResourceStream(strResNamespace);

            if (imageStream == null)
            {
                throw new ReportTagException("Não existe nenhuma imagem no resource com o namespace '" + strResNamespace + "'");
            }

            string strTempFileName;

            if (!mobjImageFileNameMap.ContainsKey(strResNamespace))
            {
                strTempFileName = Path.GetTempFileName();
                mobjImageFileNameMap[strResNamespace] = strTempFileName;
                CopyStreamToFile(imageStream, strTempFileName);
            }

            string strTempFilePath = mobjImageFileNameMap[strResNamespace];
            string strNewTempFileName;
            // If the cached file is gone, for example after the temp folder was cleared, a new
            // temp file is created and the map is pointed at it.
            if (!File.Exists(strTempFilePath))
            {
                strNewTempFileName = Path.GetTempFileName();
                mobjImageFileNameMap[strResNamespace] = strNewTempFileName;
                CopyStreamToFile(imageStream, strNewTempFileName);
            }

            strTempFilePath = mobjImageFileNameMap[strResNamespace];

            string strHtml = String.Format("<IMG BORDER='0' SRC='{0}' />", strTempFilePath);

            return strHtml;
        }
        #endregion
    }
}
