namespace Caldazo.Psicotropicos.Lib.Notification
{
  using System;
  using System.Linq;
  using System.Net;
  using System.Net.Mail;

  /// <summary>
  /// Sends a customer's problem report to the support mailbox by SMTP.
  /// </summary>
  public class ProblemNotification : INotification
  {
    private string mstrName;
    private string mstrEmail;
    private string mstrDescription;
    private string mstrFileName;

    /// <summary>
    /// All four values are required. Empty strings are accepted; only null throws.
    /// </summary>
    public ProblemNotification(string name, string email, string description, string fileName)
    {
      if (name == null)
      {
        throw new ArgumentNullException("name");
      }
      if (email == null)
      {
        throw new ArgumentNullException("email");
      }
      if (description == null)
      {
        throw new ArgumentNullException("description");
      }
      if (fileName == null)
      {
        throw new ArgumentNullException("fileName");
      }

      this.mstrName = name;
      this.mstrEmail = email;
      this.mstrDescription = description;
      this.mstrFileName = fileName;
    }

    /// <summary>
    /// Método que envia o problema para o servidor de email do suporte
    /// </summary>
    public void Send()
    {
      // Envia email para a empresa de TI responsável pelo suporte
      MailAddress from = new MailAddress("info@support.example");
      MailAddress to = new MailAddress("suporte@support.example");
      try
      {
        MailMessage message = new MailMessage(from, to);
        // The customer's e-mail goes in the body only; From is always the fixed sender. The file
        // goes with the message when a name is given.
        message.Subject = String.Format("Problema do cliente '{0}'", this.mstrName);
        message.Body = String.Format("Problema do cliente '{0}'\n\nEmail:{1}\n\nDescrição:\n{2}", this.mstrName, this.mstrEmail, this.mstrDescription);
        if (this.mstrFileName != string.Empty)
        {
          message.Attachments.Add(new Attachment(this.mstrFileName));
        }
        SmtpClient client = new SmtpClient(Properties.Settings.Default.PsicoLib_SupportSmtpHost, Properties.Settings.Default.PsicoLib_SupportSmtpPort);
        NetworkCredential credentials = new NetworkCredential(from.Address, Properties.Settings.Default.PsicoLib_SupportSmtpPassword);
        // This must be set before Credentials, because setting UseDefaultCredentials clears the
        // credentials.
        client.UseDefaultCredentials = false;
        client.Credentials = credentials;
        client.Send(message);
      }
      catch (Exception) // Impossivel mostrar mensagem de erro aqui: quem chama mostra ou relata o erro
      {
        throw;
      }
    }
  }
}
