// Stand-in for PDFBox's encryption members (Java PDF library), as 007_Scan's PdfEncrypt calls them:
// PDDocument.setEncryptionDictionary, encrypt and save, and PDStandardEncryption. save writes the
// loaded document through PDFsharp, encrypted with the passwords given to encrypt, printing
// permitted as setCanPrint says.
using System.IO;
using PdfSharp.Pdf.IO;

namespace org.pdfbox.pdmodel
{
    public partial class PDDocument
    {
        internal encryption.PDStandardEncryption Encryption;
        internal string OwnerPassword, UserPassword;

        public void setEncryptionDictionary(encryption.PDStandardEncryption enc)
        {
            Encryption = enc;
        }

        public void encrypt(string owner, string user)
        {
            OwnerPassword = owner;
            UserPassword = user;
        }

        public void save(string fileName)
        {
            PdfSharp.Pdf.PdfDocument pdf = PdfReader.Open(new MemoryStream(Bytes), PdfDocumentOpenMode.Modify);
            if (OwnerPassword != null || UserPassword != null)
            {
                pdf.SecuritySettings.OwnerPassword = OwnerPassword;
                pdf.SecuritySettings.UserPassword = UserPassword;
                pdf.SecuritySettings.PermitPrint = Encryption == null || Encryption.CanPrint;
            }
            pdf.Save(fileName);
        }
    }
}

namespace org.pdfbox.pdmodel.encryption
{
    public class PDStandardEncryption
    {
        internal bool CanPrint = true;

        public void setCanPrint(bool canPrint)
        {
            CanPrint = canPrint;
        }
    }
}
