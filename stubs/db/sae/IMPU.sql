-- SAE stand-in: the tax schemes (IMPUESTO1 is the IEPS, IMPUESTO4 the IVA, in percent).
CREATE TABLE IMPU (
    CVE_ESQIMPU int PRIMARY KEY,
    DESCRIPESQ  varchar(40),
    IMPUESTO1   real,
    IMPUESTO4   real
);
INSERT INTO IMPU VALUES (1, 'IVA 16%', 0, 16), (2, 'Tasa 0%', 0, 0), (3, 'IVA 16% + IEPS 8%', 8, 16);
