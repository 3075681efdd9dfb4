namespace Mivolin.App
{
    /// <summary>
    /// The e-mail message that <see cref="AzureMailerClient"/> sends as its request body.
    /// </summary>
    public class EmailMessageInfo
    {
    }
}
