// Stand-in for the host's mail, which is no part of this module: each message is written to the
// log instead of to a mail server, and reported sent.
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace OrchardCore.Email;

public sealed class MailService
{
    private readonly ILogger<MailService> _logger;

    public MailService(ILogger<MailService> logger)
    {
        _logger = logger;
    }

    public Task<bool> SendAsync(string to, string subject, string body)
    {
        _logger.LogInformation("Mail to {To}: {Subject}\n{Body}", to, subject, body);
        return Task.FromResult(true);
    }
}
