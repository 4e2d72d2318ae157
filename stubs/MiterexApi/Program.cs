// Stand-in for the Miterex server, written from the app's callers (src/Miterex/Services and
// ViewModels) and ../shared/api.md. Serves every call the app makes, plus the photo upload, on
// 127.0.0.1 with state in memory (seeded from seed.json). Not the real server's code.
//
// Settings (environment): ASPNETCORE_URLS or --urls (default http://127.0.0.1:5080, loopback only),
// MITEREX_SEED (default seed.json beside the assembly), MITEREX_MAIL_DIR (default ./mail),
// MITEREX_UPLOAD_DIR (default ./uploads), MITEREX_TOKEN_SECONDS (access-token life, default 3600).
using Miterex.Shared;
using Miterex.Shared.Dtos;
using Miterex.Shared.Dtos.Faturas;
using Miterex.Shared.Dtos.Logins;
using Miterex.Shared.Dtos.Pacotes;
using Miterex.Shared.Dtos.PaymentDtos;
using Miterex.Shared.TotpDtos;
using MiterexApi;
using static MiterexApi.Store;

var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrWhiteSpace(builder.Configuration["urls"]))
    builder.WebHost.UseUrls("http://127.0.0.1:5080");
foreach (var url in builder.Configuration["urls"]?.Split(';', StringSplitOptions.RemoveEmptyEntries) ?? new[] { "http://127.0.0.1:5080" })
    if (!Uri.TryCreate(url.Trim(), UriKind.Absolute, out var u) || u.Host is not ("127.0.0.1" or "localhost" or "[::1]"))
    {
        Console.Error.WriteLine($"MiterexApi escuta apenas em 127.0.0.1, não em {url}.");
        return 2;
    }

string seedPath = Environment.GetEnvironmentVariable("MITEREX_SEED") ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
var store = Store.Load(seedPath);
var app = builder.Build();
Console.WriteLine($"[miterex] seed {seedPath}; mail {store.MailDir}; uploads {store.UploadDir}; token {store.TokenLife.TotalSeconds}s");
foreach (var su in store.Users)
    Console.WriteLine($"[miterex] {su.Email} ({su.Role}) " + string.Join(", ", su.Contas.Select(c => $"tipo {c.Tipo} nº {c.Numero} {Money(c.Saldo)}")));

// One request at a time: the whole state is plain collections.
var gate = new SemaphoreSlim(1, 1);
app.Use(async (ctx, next) => { await gate.WaitAsync(); try { await next(); } finally { gate.Release(); } });

var open = app.MapGroup("");
var api = app.MapGroup("").AddEndpointFilter(async (ctx, next) =>
{
    var caller = store.FromBearer(ctx.HttpContext.Request.Headers.Authorization.ToString());
    if (caller == null) return Results.Unauthorized();
    ctx.HttpContext.Items["user"] = caller;
    return await next(ctx);
});
static User Me(HttpContext c) => (User)c.Items["user"]!;
static RespostaStatus Ok(string m, int id = 0) => new() { Success = true, Message = m, Id = id, IsEmailValidated = true };

// ---------------- registration, login and codes (no token) ----------------
open.MapPost("api/utilizador/register", (RegisterRequest r) =>
{
    if (!LooksLikeEmail(r.Email)) return Fail("Endereço de e-mail inválido.");
    if (string.IsNullOrWhiteSpace(r.Nome)) return Fail("Indique o seu nome.");
    if (string.IsNullOrEmpty(r.Password) || r.Password.Length < 6) return Fail("A palavra-passe deve ter pelo menos 6 caracteres.");
    if (store.FindUser(r.Email) != null) return Fail("Este endereço de e-mail já está registado.");
    var user = new User { Email = r.Email!.Trim(), Password = r.Password, Nome = r.Nome!.Trim(), Telefone = r.Telefone?.Trim() ?? "" };
    user.Info.Nome = user.Nome;
    store.Users.Add(user);
    store.SendCode(user, "registo", "Confirme o seu registo Miterex");
    return new RespostaStatus { Success = true, Message = "Registo efectuado. Enviámos um código para o seu e-mail.", Hash = user.Hash };
});

open.MapPost("api/utilizador/validarRegisto", (RequestValidarRegisto r) =>
{
    var user = store.ByHash(r.UserId);
    if (user == null) return Fail("Utilizador não encontrado.");
    if (user.Confirmed) return Fail("Este e-mail já foi confirmado.");
    if (!UseCode(user, "registo", r.Otp.ToString())) return Fail("Código inválido ou expirado.");
    user.Confirmed = true;
    if (user.Contas.Count == 0) store.OpenAccount(user, (int)TipoConta.Corrente);
    return Ok("E-mail confirmado com sucesso. Já pode entrar.");
});

open.MapPost("api/utilizador/reenviarOtp", (RequestValidarRegisto r) =>
{
    var user = store.ByHash(r.UserId);
    if (user == null) return Fail("Utilizador não encontrado.");
    if (user.Confirmed) return Fail("Este e-mail já foi confirmado.");
    store.SendCode(user, "registo", "Novo código de confirmação Miterex");
    return Ok("Enviámos um novo código para o seu e-mail.");
});

open.MapPost("api/utilizador/auth", (AuthRequest r) =>
{
    var user = store.FindUser(r.Email);
    if (user == null || user.Password != r.Password)
        return new LoginResposta { Message = "E-mail ou palavra-passe incorrectos." };
    if (!user.Confirmed)
        return new LoginResposta { Message = "Confirme primeiro o seu endereço de e-mail.", IsEmailValidated = false, Hash = user.Hash };
    var s = store.NewSession(user);
    store.SendCode(user, "login", "Código de acesso Miterex");
    return new LoginResposta
    {
        Success = true, Message = "Enviámos um código de acesso para o seu e-mail.", IsEmailValidated = true,
        Hash = user.Hash, AccessToken = s.Access, RefreshToken = s.Refresh,
        Nome = user.Nome, Foto = user.Foto, EnderecoEmail = user.Email,
        // Id carries the account TYPE: QrCodePage picks the account with Id == 1 (Corrente).
        Contas = user.Contas.Select(c => new ContaInfo { Id = c.Tipo, Numero = c.Numero }).ToList(),
    };
});

open.MapPost("api/auth/verifyTotp", (RequestTotpDto r) =>
{
    var user = store.ByHash(r.Id);
    if (user == null || !user.Confirmed) return Fail("Utilizador não encontrado.");
    return UseCode(user, "login", r.Code) ? Ok("Código validado.") : Fail("Código inválido ou expirado.");
});

open.MapPost("api/auth/requestTotp", (RequestTotpDto r) =>
{
    var user = store.ByHash(r.Id);
    if (user == null || !user.Confirmed) return Fail("Utilizador não encontrado.");
    store.SendCode(user, "login", "Novo código de acesso Miterex");
    return Ok("Enviámos um novo código para o seu e-mail.");
});

open.MapPost("api/auth/refreshToken", (RefreshTokenRequest r) =>
    store.Refresh(r.RefreshToken) is { } s
        ? new RefreshTokenResponse { Success = true, AccessToken = s.Access, RefreshToken = s.Refresh }
        : new RefreshTokenResponse { Success = false });

open.MapPost("api/utilizador/resetPassword", (ResetPasswordDto r) =>
{
    var user = store.Confirmed(r.EmailAddress);
    if (user == null) return Fail("Utilizador não encontrado.");
    user.Password = RandomHex(5);
    store.Mail(user.Email, "Nova palavra-passe Miterex", $"Olá {user.Nome},", "", "Palavra-passe: " + user.Password, "", "Altere-a depois de entrar.");
    return Ok("Enviámos uma nova palavra-passe para o seu e-mail.");
});

// ---------------- accounts and profile ----------------
api.MapGet("api/conta/getContasByUser", (HttpContext c) =>
    Me(c).Contas.Select(a => new ContaNameDto { Tipo = a.Tipo, Nome = Enum.GetName(typeof(TipoConta), a.Tipo) ?? a.Tipo.ToString() }).ToList());

api.MapGet("api/conta/balance", (HttpContext c, int? t) =>
{
    var a = Conta(Me(c), t ?? 1);
    if (a == null) return new BalancePayload { Success = false };
    return new BalancePayload
    {
        Success = true, IsSaldoValid = a.Saldo >= 0, ContaId = a.Id, Balance = Money(a.Saldo),
        Transactions = a.Entries.AsEnumerable().Reverse().Take(10).Select(Dto).ToList(),
    };
});

// p counts from 1 (TransactionsViewModel); newest first; PageSize is the count on this page.
api.MapGet("api/conta/transactions", (HttpContext ctx, int? c, int? p, int? s) =>
{
    var a = Me(ctx).Contas.FirstOrDefault(x => x.Id == c);
    if (a == null) return Results.NotFound();
    int size = Math.Clamp(s ?? 20, 1, 100), page = Math.Max(p ?? 1, 1);
    var items = a.Entries.AsEnumerable().Reverse().Skip((page - 1) * size).Take(size).Select(Dto).ToList();
    return Results.Ok(new PagedResult<TransationDto> { Items = items, PageSize = items.Count });
});

api.MapGet("api/utilizador/checkEmail", (string? e) =>
    store.Confirmed(e) != null ? Ok("Este endereço de e-mail existe.") : Fail("Este endereço de e-mail não tem uma conta Miterex."));

api.MapGet("api/utilizador/verificarUser", (string? c) =>
    store.FromQr(c) is { } a
        ? new ExisteUserDto { Existe = true, Nome = a.Dono.Nome, Foto = a.Dono.Foto, Montante = Money(a.Saldo), Message = "Utilizador encontrado." }
        : new ExisteUserDto { Existe = false, Message = "Utilizador não encontrado." });

api.MapGet("api/utilizador/getUserInfo", (HttpContext c) => Me(c).Info);

api.MapPost("api/utilizador/addAdicionalInfo", (HttpContext c, UserAdicionalInfo info) =>
{
    if (string.IsNullOrWhiteSpace(info.Nome)) return Fail("Indique o nome.");
    if (info.Concelho != 0 && !Enum.IsDefined(typeof(ConcelhoCaboVerde), info.Concelho)) return Fail("Concelho inválido.");
    Me(c).Info = info;
    return Ok("Informação guardada com sucesso.");
});

api.MapPost("api/utilizador/updateFoto", (HttpContext c, UpdateFotoDto d) =>
{
    if (string.IsNullOrWhiteSpace(d.FileName) || d.FileName != Path.GetFileName(d.FileName)) return Fail("Nome de ficheiro inválido.");
    Me(c).Foto = d.FileName;
    return Ok("Foto actualizada com sucesso.");
});

api.MapPost("api/utilizador/changePassword", (HttpContext c, ChangePasswordDto d) =>
{
    var user = Me(c);
    if (d.CurrentPassword != user.Password) return Fail("A palavra-passe actual está errada.");
    if (d.NewPassword != d.ConfirmPassword) return Fail("As novas palavras-passe não coincidem.");
    if (d.NewPassword.Length < 6) return Fail("A palavra-passe deve ter pelo menos 6 caracteres.");
    user.Password = d.NewPassword;
    return Ok("Palavra-passe alterada com sucesso.");
});

// Stored under a new random name; the answer body is that name as plain text (ContaService reads it
// whole). A refusal answers with an error status and its message as the body.
api.MapPost("api/upload/foto", async (HttpContext c) =>
{
    if (!c.Request.HasFormContentType) return Results.Text("Pedido sem ficheiro.", statusCode: 415);
    var file = (await c.Request.ReadFormAsync()).Files.GetFile("file");
    if (file == null || file.Length == 0) return Results.Text("Ficheiro vazio.", statusCode: 400);
    string ext = Path.GetExtension(file.FileName).ToLowerInvariant();
    if (ext is not (".png" or ".jpg" or ".jpeg" or ".gif" or ".webp" or ".bmp" or ".heic")) return Results.Text("Tipo de ficheiro não suportado.", statusCode: 415);
    Directory.CreateDirectory(store.UploadDir);
    string name = RandomHex(12) + ext;
    await using (var fs = File.Create(Path.Combine(store.UploadDir, name))) await file.CopyToAsync(fs);
    return Results.Text(name, "text/plain");
});

// ---------------- master and carregadores ----------------
api.MapGet("api/utilizador/getCarregadoresDeMaster", (HttpContext c) =>
    store.Users.Where(x => x.Role == Role.Carregador && x.Master == Me(c))
        .Select(x => new UtilizadorViewDto { Hash = x.Hash, Nome = x.Nome, Foto = x.Foto, Montante = Money(Conta(x, 3)?.Saldo ?? 0) }).ToList());

api.MapPost("api/trans/carregarContaCarregador", (HttpContext c, CarregarMaster r) =>
{
    var me = Me(c);
    if (me.Role != Role.Master) return Fail("Apenas o master pode carregar carregadores.");
    if (!ValidAmount(r.Montante)) return Fail("Montante inválido.");
    var carregador = store.ByHash(r.Id);
    if (carregador == null || carregador.Role != Role.Carregador || carregador.Master != me) return Fail("Carregador não encontrado.");
    return store.Move(Conta(me, 4), Conta(carregador, 3), r.Montante, r.Descricao, TransactionType.CarregamentoCarregador, "Conta do carregador carregada com sucesso.");
});

RespostaStatus TopUp(User me, string totp, Account? to, decimal montante, string descricao)
{
    if (me.Role != Role.Carregador || Conta(me, 3) is not { } from) return Fail("Apenas carregadores podem carregar contas de clientes.");
    if (!ValidAmount(montante)) return Fail("Montante inválido.");
    if (string.IsNullOrEmpty(me.CodigoSeguranca) || totp?.Trim() != me.CodigoSeguranca) return Fail("Código de segurança inválido.");
    return store.Move(from, to, montante, descricao, TransactionType.Carregamento, "Conta do cliente carregada com sucesso.");
}
api.MapPost("api/trans/carregarClienteWithEmail", (HttpContext c, TransWithEmail r) =>
    TopUp(Me(c), r.Totp, store.Confirmed(r.Email) is { } u ? Conta(u, 1) : null, r.Montante, r.Descricao));
api.MapPost("api/trans/carregarClienteWithQrCode", (HttpContext c, RequestTransactionWithQrCode r) =>
    TopUp(Me(c), r.Totp, store.FromQr(r.QrCode), r.Montante, r.Descricao));

// Cash withdrawal at a carregador: the QR user's account pays the carregador's account (type 3).
api.MapPost("api/trans/reembolso", (HttpContext c, ReembolsoRequest r) =>
{
    var me = Me(c);
    if (me.Role != Role.Carregador || Conta(me, 3) is not { } to) return Fail("Apenas carregadores podem fazer reembolsos.");
    if (!ValidAmount(r.Montante)) return Fail("Montante inválido.");
    var from = store.FromQr(r.Qr);
    if (from == null) return Fail("Utilizador não encontrado.");
    return store.Move(from, to, r.Montante, r.Descricao ?? "", TransactionType.Reembolso, "Reembolso efectuado com sucesso.");
});

// ---------------- transfers ----------------
RespostaStatus ToEmail(HttpContext c, TransWithEmail r)
{
    if (!ValidAmount(r.Montante)) return Fail("Montante inválido.");
    var to = store.Confirmed(r.Email) is { } u ? Conta(u, 1) : null;
    return store.Move(Conta(Me(c), r.Tipo), to, r.Montante, r.Descricao, TransactionType.Transferencia, "Transferência efectuada com sucesso.");
}
api.MapPost("api/trans/withEmail", (HttpContext c, TransWithEmail r) => ToEmail(c, r));
api.MapPost("api/trans/transferirWithEmail", (HttpContext c, TransWithEmail r) => ToEmail(c, r));
// The QR body carries no account type; the sender pays from the main account (Corrente).
api.MapPost("api/trans/transferirWithQrCode", (HttpContext c, RequestTransactionWithQrCode r) =>
    ValidAmount(r.Montante)
        ? store.Move(Conta(Me(c), 1), store.FromQr(r.QrCode), r.Montante, r.Descricao, TransactionType.Transferencia, "Transferência efectuada com sucesso.")
        : Fail("Montante inválido."));

// Reserves a deposit (no balance change). Hash is the caller's user hash: WebViewPage sends it as u=.
api.MapPost("api/fundo/adicionar", (HttpContext c, RequestAddFundo r) =>
{
    if (!ValidAmount(r.Montante)) return new ResposnseAddFundo { Message = "Montante inválido." };
    var a = Conta(Me(c), r.TipoConta);
    if (a == null) return new ResposnseAddFundo { Message = "Conta não encontrada." };
    string referencia;
    do referencia = System.Security.Cryptography.RandomNumberGenerator.GetInt32(100_000_000, 1_000_000_000).ToString();
    while (store.Fundos.ContainsKey(referencia));
    store.Fundos[referencia] = new Fundo { Referencia = referencia, Hash = Me(c).Hash, Conta = a, Montante = r.Montante, Descricao = r.Descricao, Criado = DateTime.Now };
    return new ResposnseAddFundo { Success = true, Message = "Depósito reservado.", Referencia = referencia, Hash = Me(c).Hash };
});

// ---------------- bills ----------------
api.MapGet("api/entidade/getComerciantesItem", () => store.Entidades.Select(e => new KeyValuePair<int, string>(e.Id, e.Nome)).ToList());

// Finds the bill of that merchant and reference; the amount sent must be the bill's. Id is the bill
// id, which FaturaViewModel sends back in the pay call's UserId.
(Fatura?, string?) FindBill(RequestValidateFatura r, bool byId)
{
    var f = byId && r.UserId > 0 ? store.Faturas.FirstOrDefault(x => x.Id == r.UserId) : null;
    f ??= store.Faturas.FirstOrDefault(x => x.Ent.Id == r.EntidadeId && string.Equals(x.Referencia, r.Referencia?.Trim(), StringComparison.OrdinalIgnoreCase));
    if (f == null || f.Ent.Id != r.EntidadeId || !string.Equals(f.Referencia, r.Referencia?.Trim(), StringComparison.OrdinalIgnoreCase))
        return (null, "Fatura não encontrada.");
    if (f.Paga) return (null, "Esta fatura já foi paga.");
    if (f.Montante != r.Montante) return (null, $"O montante não corresponde ao da fatura ({Money(f.Montante)}).");
    return (f, null);
}
api.MapPost("api/fatura/validar", (RequestValidateFatura r) =>
{
    var (f, erro) = FindBill(r, false);
    return f == null
        ? new RespostaValidateFatura { Message = erro! }
        : new RespostaValidateFatura { Success = true, Id = f.Id, Nome = f.Ent.Nome, Foto = f.Ent.Foto, Message = $"{f.Descricao}: {Money(f.Montante)}" };
});
api.MapPost("api/fatura/pagar", (HttpContext c, RequestValidateFatura r) =>
{
    var (f, erro) = FindBill(r, true);
    if (f == null) return Fail(erro!);
    var res = store.PayOut(Conta(Me(c), 1), f.Montante, f.Ent.Nome, f.Ent.Foto,
        string.IsNullOrWhiteSpace(r.Descricao) ? $"Fatura {f.Referencia}" : r.Descricao, TransactionType.Fatura, "Fatura paga com sucesso.");
    if (res.Success) f.Paga = true;
    return res;
});

// ---------------- mobile packages ----------------
api.MapGet("api/entidade/getPacotes", () => store.Pacotes.Select(p => new PacoteMovelDto
{ Id = p.Id, Hash = p.Hash, NomePacote = p.NomePacote, CreatedAt = Date(p.CreatedAt), Status = p.Status, NomeEntidade = p.NomeEntidade, Foto = p.Foto }).ToList());

// Cape Verde mobile numbers: 7 digits starting with 5 or 9, optionally after +238 / 00238 / 238.
static string? Phone(string? t)
{
    string d = new string((t ?? "").Where(ch => !char.IsWhiteSpace(ch) && ch != '-').ToArray());
    foreach (var pre in new[] { "+238", "00238", "238" }) if (d.Length == pre.Length + 7 && d.StartsWith(pre)) d = d[pre.Length..];
    return d.Length == 7 && d.All(char.IsAsciiDigit) && d[0] is '5' or '9' ? d : null;
}
(Pacote?, RespostaStatus?) CheckPacote(HttpContext c, RequestPagamentoPacote r)
{
    var p = store.Pacotes.FirstOrDefault(x => x.Id == r.PacoteId);
    if (p == null || !p.Status) return (null, Fail("Pacote não encontrado."));
    if (Phone(r.Telefone) == null) return (null, Fail("Número de telefone inválido."));
    if (!ValidAmount(r.Montante)) return (null, Fail("Montante inválido."));
    if ((Conta(Me(c), 1)?.Saldo ?? 0) < r.Montante) return (null, Fail("Saldo insuficiente."));
    return (p, null);
}
api.MapPost("api/entidade/vareficarCarregamento", (HttpContext c, RequestPagamentoPacote r) =>
{
    var (p, erro) = CheckPacote(c, r);
    return p == null ? erro! : Ok($"{p.NomePacote} para {Phone(r.Telefone)}: {Money(r.Montante)}.", p.Id);
});
api.MapPost("api/entidade/pagarCarregarMovel", (HttpContext c, RequestPagamentoPacote r) =>
{
    var (p, erro) = CheckPacote(c, r);
    if (p == null) return erro!;
    return store.PayOut(Conta(Me(c), 1), r.Montante, p.NomeEntidade, p.Foto, $"{p.NomePacote} para {Phone(r.Telefone)}",
        TransactionType.CarregamentoMovel, "Carregamento efectuado com sucesso.");
});

// ---------------- payment links ----------------
api.MapPost("api/payment/criarLink", (HttpContext c, RequestPaymentLink r) =>
{
    if (!ValidAmount(r.Montante)) return new ResponsePaymentLink { Message = "Montante inválido." };
    if (!string.IsNullOrWhiteSpace(r.Email) && !LooksLikeEmail(r.Email)) return new ResponsePaymentLink { Message = "Endereço de e-mail inválido." };
    var me = Me(c);
    var l = new PayLink { PaymentId = RandomHex(8), SessionId = RandomHex(16), Maker = me, Montante = r.Montante, Message = r.Messsage ?? "",
        Email = string.IsNullOrWhiteSpace(r.Email) ? null : r.Email.Trim(), Criado = DateTime.Now, Expira = DateTime.Now.AddDays(1) };
    store.Links[l.PaymentId] = l;
    string link = $"https://wallet.example/pagamento?i={l.PaymentId}&s={l.SessionId}";
    if (l.Email != null)
        store.Mail(l.Email, "Pedido de pagamento Miterex", $"{me.Nome} pede-lhe {Money(l.Montante)}: {l.Message}", "", "Link: " + link);
    return new ResponsePaymentLink { Success = true, Message = "Link de pagamento criado.", Link = link, PaymentId = l.PaymentId, SessionId = l.SessionId };
});

PayLink? FindLink(string? i, string? s) => i != null && store.Links.TryGetValue(i, out var l) && l.SessionId == s ? l : null;
api.MapGet("api/payment/getLinkDescription", (string? i, string? s) =>
    FindLink(i, s) is { } l
        ? new PaymentLinkDescription { Success = true, NomeSender = l.Maker.Nome, Foto = l.Maker.Foto, Montante = Money(l.Montante), Message = l.Message,
            DataSent = Date(l.Criado), IsPaid = l.Paga, IsExpired = !l.Paga && l.Expira < DateTime.Now }
        : new PaymentLinkDescription { Message = "Link de pagamento não encontrado." });

api.MapPost("api/payment/make", (HttpContext c, RequestPayment r) =>
{
    var l = FindLink(r.Id, r.SessionId);
    if (l == null) return Fail("Link de pagamento não encontrado.");
    if (l.Paga) return Fail("Este pagamento já foi efectuado.");
    if (l.Expira < DateTime.Now) return Fail("Este link de pagamento expirou.");
    if (l.Maker == Me(c)) return Fail("Não pode pagar o seu próprio link.");
    var res = store.Move(Conta(Me(c), 1), Conta(l.Maker, 1), l.Montante, string.IsNullOrWhiteSpace(l.Message) ? "Pagamento por link" : l.Message,
        TransactionType.Pagamento, "Pagamento efectuado com sucesso.");
    if (res.Success) { l.Paga = true; l.Payer = Me(c); }
    return res;
});

app.Run();
return 0;

// Bodies the app sends as anonymous objects (AuthService, ReembolsoService).
record RegisterRequest(string? Email, string? Password, string? Nome, string? Telefone);
record AuthRequest(string? Email, string? Password, string? IpAddress, string? DeviceInformation, int TipoOsDevice);
record ReembolsoRequest(string? Qr, decimal Montante, string? Descricao, int TipoTransacao, int MetodoUsado);
