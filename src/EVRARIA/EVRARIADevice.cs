using System.IO.Ports;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Authentication;

namespace AuroraOCT.EVRARIA
{
    /// <summary>
    /// NOERROR and ACK share 0, so converting 0 to a name gives one fixed name and a switch cannot
    /// list both as cases.
    /// </summary>
    internal enum eLDDErr
    {
        NOERROR = 0,    /*!< No error */
        ACK = 0,    /*!< Acknowledge */
        NCK = 1,    /*!< Negative CK */
        INV = 2,    /*!< Command invalid */
        NAV = 3,    /*!< Command not avail now */
        NMM = 4,    /*!< Not in menu mode */
        NRM = 5,    /*!< Not in remote mode */
        DTBR = 6,    /*!< Data too bit rcvd */
        DCBR = 7,    /*!< Data count to big */
        DTIR = 8,    /*!< Data too few rcvd */
        DCIR = 9,    /*!< Data count too rcvd */
        DTAR = 10,   /*!< Data too much rcvd */
        DCAR = 11,   /*!< Data count too much */
        DTOR = 12,   /*!< Data too few count */
        DCOR = 13,   /*!< Data count too few */
        DTNS = 14,   /*!< Data too not inside */
        DCNS = 15,   /*!< Data count not inside */
        /// <summary>
        /// Text does not match the name; read the code value, not this note.
        /// </summary>
        ISRP = 16,   /*!< No error information */
        UNVI = 17,   /*!< Not enough memory */
        MISS = 18,   /*!< Miss sequence file */
        TLCP = 19,   /*!< Too long command par. */
        TOUT = 20,   /*!< Command Time out */
    };
}
