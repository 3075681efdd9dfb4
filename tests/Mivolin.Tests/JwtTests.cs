/*
 * Checks that a token from JwtHandler.CreateToken validates with the parameters built from the
 * same symmetric key and fails with another key. The "sub" claim is read back as
 * ClaimTypes.NameIdentifier, because JwtSecurityTokenHandler maps inbound claim types by default.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;

using Microsoft.IdentityModel.Tokens;
using Mivolin.Web;

using Xunit;

namespace Mivolin.Tests
{
    public class JwtTests
    {
        private static SymmetricSecurityKey Key(string secret) => new SymmetricSecurityKey(Encoding.UTF8.GetBytes(secret));

        [Fact]
        public void TokenValidatesWithItsKeyOnly()
        {
            var key = Key("a secret of at least thirty-two bytes!!");
            var token = new JwtSecurityTokenHandler().WriteToken(
                JwtHandler.CreateToken(new[] { new Claim("sub", "user-1") }, key));
            var handler = new JwtSecurityTokenHandler();

            var principal = handler.ValidateToken(token, JwtAuthenticationOptions.GetTokenValidationParameters(key), out _);
            Assert.Equal("user-1", principal.FindFirst(ClaimTypes.NameIdentifier).Value);

            // ThrowsAny accepts any subtype of SecurityTokenException, so any kind of validation
            // failure passes.
            Assert.ThrowsAny<SecurityTokenException>(() =>
                handler.ValidateToken(token, JwtAuthenticationOptions.GetTokenValidationParameters(Key("another secret of thirty-two bytes!!")), out _));
        }
    }
}
