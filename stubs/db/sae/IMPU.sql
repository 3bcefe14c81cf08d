-- SAE stand-in: the tax schemes (IMPUESTO1 is the IEPS, IMPUESTO4 the IVA, in percent).
CREATE TABLE IMPU (
    CVE_ESQIMPU int PRIMARY KEY,
    DESCRIPESQ  varchar(40),
    IMPUESTO1   real,
    IMPUESTO4   real
);
