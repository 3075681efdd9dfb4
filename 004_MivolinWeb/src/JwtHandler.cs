/*
 * Builds a JWT carrying the given claims, signed with HMAC-SHA256 using the supplied symmetric
 * key.
 */
using System.Security.Claims;
using Microsoft.IdentityModel.Tokens;
using System.IdentityModel.Tokens.Jwt;

namespace Mivolin.Web
{   
    public class JwtHandler : JwtAuthenticationOptions
    {
        /// <summary>
        /// The default issuer and audience equal the constants used by
        /// GetTokenValidationParameters, so these tokens pass its audience check.
        /// </summary>
        public static JwtSecurityToken CreateToken(Claim[] claims, SymmetricSecurityKey securityKey, string issuer = "mivolin.io", string audience = "mivolin.io")
        {
            var signingCredentials = new SigningCredentials(securityKey, SecurityAlgorithms.HmacSha256);
            return new JwtSecurityToken(issuer, audience, claims, signingCredentials: signingCredentials);
        }
    }
}
