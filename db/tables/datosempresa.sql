CREATE TABLE datosempresa (RutaLogoEmpresa varchar(255));
