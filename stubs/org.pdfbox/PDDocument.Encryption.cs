// Stand-in for PDFBox's encryption members (Java PDF library), as 007_Scan's PdfEncrypt calls them:
// PDDocument.setEncryptionDictionary, encrypt and save, and PDStandardEncryption. They keep what they
// are given; writing the encrypted file comes with 007's PDF job.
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
