/*
 * Sends through a localhost server that does not answer and expects false. It then proves the
 * attachment was released by opening the file exclusively before deleting it.
 */
using Draveza.ClassLib;

namespace PosTests;

public class SendMailTests
{
    [Fact]
    public void Send_WhenNoServerAnswers_ReturnsFalseAndLeavesTheAttachmentFree()
    {
        string attachment = Path.GetTempFileName();
        File.WriteAllText(attachment, "receipt");
        SendMail.SetConfigration("localhost", "pos@example.com", "secret", "POS");

        Assert.False(SendMail.Send("owner@example.com", "Receipt", "<p>Receipt</p>", [attachment]));

        // Opening with FileShare.None fails if any handle on the file is still open.
        using (new FileStream(attachment, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
        File.Delete(attachment);
    }
}
